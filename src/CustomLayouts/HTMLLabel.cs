/*
 * A label with an Html string that is stored as a bindable property, so it can be data-bound.
 */
using Xamarin.Forms;

namespace Dorrano.CustomLayouts
{
    public class HtmlLabel : Label
    {
        /// <summary>
        /// Registered under the name "Html", and the Html accessors read and write through it.
        /// </summary>
        public static readonly BindableProperty HtmlProperty =
            BindableProperty.Create("Html", typeof(string), typeof(HtmlLabel));

        public string Html
        {
            get { return (string)base.GetValue(HtmlProperty); }
            set { base.SetValue(HtmlProperty, value); }
        }
    }
}
