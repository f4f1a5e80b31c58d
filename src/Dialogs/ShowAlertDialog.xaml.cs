/*
 * Shows a popup with a message and two buttons, running caller-supplied actions on taps. OK runs
 * its action, then pops every popup; Cancel pops them only when no cancel action is given.
 */
namespace Dorrano.Dialogs
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading.Tasks;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms;
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowAlertDialog : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ShowAlertDialog (string message,Action okfunc, Action cancelfunc)
		{			
			InitializeComponent ();

            //iPad fix
            if(Device.RuntimePlatform == "iOS")
            {
                var displayDetails = DependencyService.Get<Interfaces.IosDisplayDetails>().displayDetails();
                // Only an exact "ipad" result widens the side margins; other devices keep the
                // margin set in XAML.
                if (displayDetails.Equals("ipad"))
                {
                    this.main_frame.Margin = new Thickness(150,20,150,20);
                }
            }            

            this.message_label.Text = message;
            this.ok_button.Clicked += (e,i) => {
                okfunc();
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
            };

            this.cancel_button.Clicked += (e, i) => {
                // A supplied cancel action replaces the pop, so it must close the popup itself.
                if (cancelfunc != null) { cancelfunc(); return; }
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
            };        
			
		}
    }
}
