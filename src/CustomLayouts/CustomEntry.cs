/*
 * Entry subclass that adds one string property, fromwhere, backed by a bindable property so XAML
 * or code can bind it two-way; it defaults to null.
 */
using Xamarin.Forms;

namespace Dorrano.CustomLayouts
{
    class CustomEntry : Entry
    {
        public static readonly BindableProperty FromwhereProperty =
           BindableProperty.Create (propertyName: "fromwhere", 
               returnType: typeof (string), 
               declaringType: typeof (CustomEntry), 
               defaultValue: default (string),
               defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Reads and writes through FromwhereProperty, so bindings and direct assignment share one
        /// stored value.
        /// </summary>
        public string fromwhere {

            get { return (string) GetValue (FromwhereProperty); }
            set { SetValue (FromwhereProperty, value); }

        }

           }
}
