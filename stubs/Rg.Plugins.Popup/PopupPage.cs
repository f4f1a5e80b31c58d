// Stand-in for the popup library's PopupPage: a ContentPage shown above the current page by
// PopupNavigation, carrying the animation the XAML sets.
using Rg.Plugins.Popup.Animations.Base;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public IPopupAnimation Animation { get; set; }
    }
}
