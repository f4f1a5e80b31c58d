/*
 * Android implementation of InterfaceToast, registered for DependencyService: it shows short
 * toasts and converts between HTML and text.
 */
using Android.Widget;
using Dorrano.Droid;
using Dorrano.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(ShowToast))]

namespace Dorrano.Droid
{
    class ShowToast :InterfaceToast
    {
        /// <summary>
        /// FromHtml parses the markup into styled text, and ToString keeps only the characters, so
        /// "&lt;b&gt;hi&lt;/b&gt;" becomes "hi".
        /// </summary>
        public string gettextfromhtml(string text)
        {
            return Android.Text.Html.FromHtml(text).ToString();
        }


        public string gethtmlfromstring(string text)
        {
            // Escapes rather than formats: "a<b" becomes "a&lt;b".
            return System.Net.WebUtility.HtmlEncode(text);
        }

        public void ShowMessage(string message)
        {
            // Uses the application context, so the toast does not depend on any particular
            // activity.
            Android.Widget.Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
        }
    }
}
