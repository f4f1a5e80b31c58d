/*
 * A Xamarin.Forms Editor subclass that subscribes to its own TextChanged event when constructed.
 */
using Xamarin.Forms;

namespace Dorrano.CustomLayouts
{
    class EditorXF : Editor
    {
        public EditorXF()
        {
            TextChanged += (sender, e) =>
            {
            };
        }
    }
}
