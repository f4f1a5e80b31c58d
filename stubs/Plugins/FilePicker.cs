// Stand-in for Plugin.FilePicker: the phone asks the person for a file's path; the picked file
// is that file (its name, path and bytes). An empty answer is a cancel.
using System.IO;
using System.Threading.Tasks;
using Android;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public FileData(string filePath)
        {
            FilePath = filePath;
            FileName = Path.GetFileName(filePath);
        }

        public string FileName { get; }
        public string FilePath { get; }
    }

    public class FilePicker
    {
        public async Task<FileData> PickFile(string[] allowedTypes = null)
        {
            var path = await Phone.Current.Ask("PICK FILE: answer with a file's path, or nothing to cancel");
            return string.IsNullOrWhiteSpace(path) ? null : new FileData(path.Trim());
        }
    }
}

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static Abstractions.FilePicker Current { get; } = new Abstractions.FilePicker();
    }
}
