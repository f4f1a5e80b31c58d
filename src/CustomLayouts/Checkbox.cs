/*
 * Keeps a nullable Checked property and an inner CheckBox in step, with a Label showing Text
 * beside them. The inner box and a tap on the whole view both write Checked. The property's change
 * callback then pushes the value back to the box and raises CheckedChanged, so handlers hear each
 * real change once, whatever caused it.
 */
using System;
using Xamarin.Forms;

namespace Dorrano.CustomLayouts
{
    /// <summary>
    /// A tick box with its text beside it. Ticking the box or tapping the view sets Checked,
    /// and every change of Checked raises CheckedChanged.
    /// </summary>
    public class Checkbox : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(Checkbox), null,
                propertyChanged: (bindable, oldValue, newValue) => ((Checkbox)bindable).label.Text = (string)newValue);

        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create(nameof(Checked), typeof(bool?), typeof(Checkbox), (bool?)false,
                propertyChanged: (bindable, oldValue, newValue) => ((Checkbox)bindable).OnCheckedChanged());

        readonly CheckBox box = new CheckBox();
        readonly Label label = new Label { VerticalOptions = LayoutOptions.Center };

        public event EventHandler CheckedChanged;

        public string ID { get; set; }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool? Checked
        {
            get { return (bool?)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        public Checkbox()
        {
            box.CheckedChanged += (sender, e) => Checked = e.Value;
            var tap = new TapGestureRecognizer();
            // Null and false both become true, and true becomes false, so the first tap on a fresh
            // or null box ticks it.
            tap.Tapped += (sender, e) => Checked = Checked != true;
            GestureRecognizers.Add(tap);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { box, label } };
        }

        void OnCheckedChanged()
        {
            // Null shows as unticked. Setting the box to the value it already holds fires nothing,
            // which ends the round trip started by the box's own event.
            box.IsChecked = Checked == true;
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
