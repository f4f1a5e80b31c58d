/*
 * A Xamarin.Forms button that holds a folder id both as an int and as a string.
 */
namespace Dorrano.CustomLayouts
{
    class CustomButtonBookmarks:Xamarin.Forms.Button
    {
        public int folder_id { get; set; }
        public string folder_idstr { get; set; }
    }
}
