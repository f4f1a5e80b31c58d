/*
 * Platform hook that sets the status bar color from a hex color string.
 */
namespace Dorrano.CustomLayouts
{
    interface INavigationBarColor

    {
        void SetStatusBarColor(string hexcolor);
    }
}
