/*
 * A Xamarin.Forms label that also holds an attachment URL string.
 */
using Xamarin.Forms;
namespace Dorrano.CustomLayouts
{
    class CustomLabel:Label
    {
        public string Attach_url { get; set; }
    }
}
