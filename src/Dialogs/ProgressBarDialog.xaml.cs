/*
 * Code-behind for a popup page with no logic of its own; construction only loads its compiled XAML
 * layout.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressBarDialog : PopupPage
	{
        public ProgressBarDialog()
        {
            // Builds the elements declared in XAML.
            InitializeComponent();          
        }

    }
}
