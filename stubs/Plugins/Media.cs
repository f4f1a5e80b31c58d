// Stand-in for Plugin.Media: the camera and the gallery ask the person for a picture file's path.
// An empty answer is a cancel.
using System.IO;
using System.Threading.Tasks;
using Android;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Medium }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }

    public class Media
    {
        /// <summary>
        /// This is always true here, whereas the plugin checks the device.
        /// </summary>
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        /// <summary>
        /// The options are ignored here, whereas the plugin resizes and stores the photo as they
        /// say.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Ask("TAKE PHOTO");

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Ask("PICK PHOTO");

        static async Task<MediaFile> Ask(string what)
        {
            var path = await Phone.Current.Ask(what + ": answer with a picture file's path, or nothing to cancel");
            return string.IsNullOrWhiteSpace(path) ? null : new MediaFile(path.Trim());
        }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static Media.Abstractions.Media Current { get; } = new Media.Abstractions.Media();
    }
}
