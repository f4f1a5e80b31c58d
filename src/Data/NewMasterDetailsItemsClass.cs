/*
 * Groups references to Xamarin.Forms views that belong together, so other code can reach them
 * later through one object. Each of the three constructors fills a different subset of the fields
 * and leaves the rest null: the shadow image, item image and text; the container, item image and
 * text; or the container, text and line.
 */
namespace Dorrano.Data
{
    public class NewMasterDetailsItemsClass
    {
        public Xamarin.Forms.Image shadow_image = null, item_image = null;
        public Xamarin.Forms.Label string_text = null;
        public Xamarin.Forms.StackLayout container = null, line = null;

        public NewMasterDetailsItemsClass(Xamarin.Forms.Image shadow_image, Xamarin.Forms.Image item_image, Xamarin.Forms.Label string_text) 
        {
            this.shadow_image = shadow_image;
            this.item_image = item_image;
            this.string_text = string_text;
        }

        public NewMasterDetailsItemsClass(Xamarin.Forms.StackLayout container, Xamarin.Forms.Image item_image, Xamarin.Forms.Label string_text)
        {
            this.item_image = item_image;
            this.string_text = string_text;
            this.container = container;
        }

        public NewMasterDetailsItemsClass(Xamarin.Forms.StackLayout container, Xamarin.Forms.Label string_text,Xamarin.Forms.StackLayout line)
        {
            this.string_text = string_text;
            this.container =container;
            this.line = line;
        }
    }
}
