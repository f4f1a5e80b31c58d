// Stand-in for the Xamarin.Forms-for-Android types that src/Droid calls: ExportRenderer,
// Forms.Context, the renderer base classes and their element-changed arguments. The phone
// stand-in creates a renderer for an element and hands it the element, as Android does.
using System;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Views;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static Context Context => global::Android.Phone.Current.Activity;
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    /// <summary>
    /// Holds only OldElement; the Xamarin.Forms class also has NewElement, which code built against
    /// this stub cannot read.
    /// </summary>
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement)
        {
            OldElement = oldElement;
        }

        public TElement OldElement { get; }
    }

    public class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        public VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        global::Android.Views.View IVisualElementRenderer.View => this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class MasterDetailPageRenderer : DrawerLayout, IVisualElementRenderer
    {
        ViewGroup _masterLayout;

        public MasterDetailPageRenderer() : base(Forms.Context) { }

        public VisualElement Element { get; private set; }
        global::Android.Views.View IVisualElementRenderer.View => this;

        /// <summary>
        /// Only stores the element and makes an empty master layout, where the Xamarin.Forms
        /// renderer also builds the master and detail views into its drawer.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = element;
            _masterLayout = new ViewGroup(Context);
            OnElementChanged(old, element);
        }

        protected virtual void OnElementChanged(VisualElement oldElement, VisualElement newElement) { }
    }
}
