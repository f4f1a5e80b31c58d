/*
 * Wires the native Android view's click and long-click events to the shared CustomStackBookMark
 * element. Both gestures go through the same OnLongPressActivated call, with a text tag that tells
 * its handlers which one happened.
 */
using Android.Content;
using Dorrano.CustomLayouts;
using Dorrano.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomStackBookMark), typeof(CustomStackBookMarkRenderer))]

namespace Dorrano.Droid
{
    /// <summary>
    /// Android side of CustomStackBookMark: a click raises LongPressActivated with "click", a
    /// long click with "longclick".
    /// </summary>
    class CustomStackBookMarkRenderer : VisualElementRenderer<StackLayout>
    {
        public CustomStackBookMarkRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
        {
            base.OnElementChanged(e);
            // Only an attach with no element before it hooks the events, so moving from one
            // element to another does not hook them a second time; Element is read again at each
            // event.
            if (e.OldElement == null)
            {
                Click += (sender, args) => ((CustomStackBookMark)Element).OnLongPressActivated(new ClickedEventArg("click"));
                LongClick += (sender, args) => ((CustomStackBookMark)Element).OnLongPressActivated(new ClickedEventArg("longclick"));
            }
        }
    }
}
