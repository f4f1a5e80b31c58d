// Stand-in for the Android API types that src/Droid calls: the application context, toasts,
// HTML to text, views with Click and LongClick, layout params, the window's status bar and the
// process. They act on the phone stand-in (Phone.cs) instead of a real device.
using System;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.App
{
    public class Application
    {
        public static Context Context { get; } = new Context();
    }

    public class Activity : Context
    {
        public Views.Window Window { get; } = new Views.Window();

        public void FinishAffinity() => Phone.Current.Close();
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        int argb;

        /// <summary>
        /// Named colors such as red, which Android accepts, throw here, and the leading # is
        /// optional rather than required.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            if (hex.Length == 6)
                hex = "FF" + hex;
            return new Color { argb = (int)Convert.ToUInt32(hex, 16) };
        }

        public override string ToString() => "#" + ((uint)argb).ToString("X8");
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast
    {
        readonly string text;
        Toast(string text) { this.text = text; }

        /// <summary>
        /// In this stub the context and duration are ignored, and Show hands the text to the phone
        /// rather than showing a timed popup.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Phone.Current.Toast(text);
    }
}

namespace Android.Text
{
    public interface ISpanned
    {
        string ToString();
    }

    public static class Html
    {
        class Spanned : ISpanned
        {
            public string Text;
            public override string ToString() => Text;
        }

        /// <summary>Turns markup into its text: line breaks for br and block ends, tags dropped,
        /// entities decoded.</summary>
        public static ISpanned FromHtml(string source)
        {
            var text = Regex.Replace(source ?? "", @"<br\s*/?>|</(p|div|li|h[1-6])>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new Spanned { Text = WebUtility.HtmlDecode(text).Trim() };
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags { Left = 3 }

    public class ViewGroup : View
    {
        public class LayoutParams
        {
            public int Width { get; set; }
            public int Height { get; set; }

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }
        }

        public ViewGroup(Context context) : base(context) { }
    }

    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        /// <summary>
        /// A new view here already has match-parent width and height, while Android leaves a view
        /// without layout parameters until some are set.
        /// </summary>
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(-1, -1);

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;

        /// <summary>A finger's tap on the view.</summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>A finger held on the view.</summary>
        public bool PerformLongClick()
        {
            LongClick?.Invoke(this, new LongClickEventArgs());
            return LongClick != null;
        }

        public class LongClickEventArgs : EventArgs { }
    }

    public class Window
    {
        public Graphics.Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Graphics.Color color)
        {
            StatusBarColor = color;
            Phone.Current.Log("status bar " + color);
        }
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : Views.ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }

        public new class LayoutParams : Views.ViewGroup.LayoutParams
        {
            public int Gravity { get; set; }

            public LayoutParams(Views.ViewGroup.LayoutParams source) : base(source) { }
        }
    }
}
