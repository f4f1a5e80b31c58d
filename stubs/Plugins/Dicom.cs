// Plain stand-in for fo-dicom's types that Fo_dicom/fodicom.xaml.cs calls. No page opens that
// test page, so they only hold the file's bytes.
using System.IO;

namespace Dicom
{
    public class DicomDataset
    {
        public byte[] Bytes { get; set; }
    }

    public class DicomFile
    {
        public DicomDataset Dataset { get; private set; }

        public static DicomFile Open(string fileName) =>
            new DicomFile { Dataset = new DicomDataset { Bytes = File.ReadAllBytes(fileName) } };
    }
}

namespace Dicom.Imaging
{
    public interface IImage
    {
        T As<T>();
    }

    public class DicomImage
    {
        readonly DicomDataset dataset;
        public DicomImage(DicomDataset dataset) { this.dataset = dataset; }

        /// <summary>
        /// Ignores frame and wraps the raw file bytes, where fo-dicom renders that frame's pixels
        /// into an image.
        /// </summary>
        public IImage RenderImage(int frame = 0) => new Image { Bytes = dataset.Bytes };

        class Image : IImage
        {
            public byte[] Bytes;
            public T As<T>() => (T)(object)Bytes;
        }
    }
}

namespace Dicom.Log
{
    public static class DicomFileExtensions
    {
        public static string WriteToString(this DicomFile file) => $"{file.Dataset.Bytes.Length} bytes";
    }
}
