/*
 * Downloads a DICOM file through the platform's downloader service, renders its first frame into
 * an image view and shows its dataset as text. The constructor starts the download and subscribes
 * to the completion event. The handler works only when the file was saved, and it reads the file
 * from the saved location.
 */
using Dicom;
using Dicom.Imaging;
using Dicom.Log;
using Dorrano.Interfaces;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Fo_dicom
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class fodicom : ContentPage
    {
        IDownloader downloader = DependencyService.Get<IDownloader>();
        public fodicom()
        {

            InitializeComponent();
            downloader.DownloadFile("http://192.168.2.120/FTTP/20181217/139588/Pub.image.20181217020031.7.12404.dcm.dcm","fodicom", "testdic");
            downloader.OnFileDownloaded += Downloader_OnFileDownloaded;

        }
        private void Downloader_OnFileDownloaded(object sender, DownloadEventArgs e)
        {

            if (e.FileSaved)
            {
                DicomFile dicomFile = DicomFile.Open(e._savedlocation);
                var dicomImage = new DicomImage(dicomFile.Dataset);
                // Frame 0 is rendered and its pixels are taken as a byte array, which the stream
                // below wraps.
                var pixels = dicomImage.RenderImage(0).As<byte[]>();
                // A new stream over the rendered bytes is returned every time the image source is read.
                ImageSource imageSource = ImageSource.FromStream(() =>
                {
                    return new System.IO.MemoryStream(pixels);
                });

                renderimage.Source = imageSource;
                dicominfo.Text = dicomFile.WriteToString();
            }

        }
    }
}
