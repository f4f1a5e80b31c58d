/*
 * Shows stored about-us content in a web view, opens the master menu when open_master is tapped,
 * and sends the back button to the master's main page.
 */
using System;
using Dorrano.Pages.NewPagesDesign;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.DetailsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUSPage : ContentPage
    {
        NewMasterDetailsPage master;

        public AboutUSPage(NewMasterDetailsPage master)
        {
            InitializeComponent();
            this.master = master;
            aboutus_webview.Source = Data.SharedPrefrencePackage.SharedPrefrenses.Getaboutus();
            TapGestureRecognizer tap = new TapGestureRecognizer(); 
            tap.Tapped += (object e, EventArgs i) => {

                // Setting IsPresented shows the master pane.
                master.IsPresented = true;
            };

            open_master.GestureRecognizers.Add(tap);
        }

        protected override bool OnBackButtonPressed()
        {
            master.setmainpage();
            // Returning true consumes the back press, so the default back navigation does not also
            // run.
            return true;
        }
    }
}
