// Stand-in for TEditor, the rich-text editor: the phone shows the current HTML and asks the
// person for the new HTML. An empty answer leaves it as it was.
using System.Threading.Tasks;
using Android;
using TEditor.Abstractions;

namespace TEditor.Abstractions
{
    public class ToolbarBuilder { }

    public class TEditorResponse
    {
        public string HTML { get; set; }
    }

    public class TEditor
    {
        public async Task<TEditorResponse> ShowTEditor(string html, ToolbarBuilder toolbarBuilder = null)
        {
            var answer = await Phone.Current.Ask("EDITOR: " + html + " | answer with the new HTML, or nothing to keep it");
            return new TEditorResponse { HTML = answer };
        }
    }
}

namespace TEditor
{
    public static class CrossTEditor
    {
        public static Abstractions.TEditor Current { get; } = new Abstractions.TEditor();
    }
}
