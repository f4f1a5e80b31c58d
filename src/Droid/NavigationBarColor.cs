using Android.App;
using Dorrano.CustomLayouts;
using Dorrano.Droid;
using Xamarin.Forms;

[assembly: Dependency(typeof(NavigationBarColor))]

namespace Dorrano.Droid
{
    /// <summary>
    /// Android side of INavigationBarColor: colours the window's status bar.
    /// </summary>
    class NavigationBarColor : INavigationBarColor
    {
        public void SetStatusBarColor(string hexcolor)
        {
            ((Activity)Forms.Context).Window.SetStatusBarColor(Android.Graphics.Color.ParseColor(hexcolor));
        }
    }
}
