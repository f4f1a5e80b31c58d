/*
 * Android renderer used for every MasterDetailPage. Once the base renderer has built its layout,
 * it narrows the side drawer and pins it to the left edge.
 */
using System.Reflection;
using Android.Views;
using Dorrano.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(MasterDetailPage), typeof(MyMasterDetailPageRenderer))]

namespace Dorrano.Droid
{
    public class MyMasterDetailPageRenderer : MasterDetailPageRenderer
    {

        protected override void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
            base.OnElementChanged(oldElement, newElement);
           

            var containerType = this.GetType().BaseType;
            // The master layout lives in a private field of the base type, so it is read through
            // reflection. If no field has this name, GetField returns null and the cast below
            // throws.
            var masterLayoutField = containerType.GetField("_masterLayout", BindingFlags.Instance | BindingFlags.NonPublic);
           
            var masterDetailContainer = (ViewGroup)masterLayoutField.GetValue(this);
            var params_master = new Android.Support.V4.Widget.DrawerLayout.LayoutParams(masterDetailContainer.LayoutParameters);
            params_master.Gravity = (int)(GravityFlags.Left );
            // Android layout widths are in pixels, so 500 covers a different share of the screen
            // at each screen density.
            params_master.Width = 500;
            masterDetailContainer.LayoutParameters = params_master;

           
        }
    }
}
