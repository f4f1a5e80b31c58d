using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using Dorrano.Droid;
using Dorrano.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(Downloader))]

namespace Dorrano.Droid
{
    /// <summary>
    /// Android side of IDownloader: saves the URL's file as title (with the URL's extension) in
    /// the folder of the phone's storage, then raises OnFileDownloaded on the main thread.
    /// </summary>
    class Downloader : IDownloader
    {
        public event EventHandler<DownloadEventArgs> OnFileDownloaded;

        public void DownloadFile(string url, string folder, string title)
        {
            string pathToNewFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), folder);
            Directory.CreateDirectory(pathToNewFolder);
            try
            {
                WebClient webClient = new WebClient();
                webClient.DownloadFileCompleted += Completed;
                string pathToNewFile = Path.Combine(pathToNewFolder, title + Path.GetExtension(new Uri(url).AbsolutePath));
                webClient.DownloadFileAsync(new Uri(url), pathToNewFile, pathToNewFile);
            }
            catch (Exception)
            {
                OnFileDownloaded?.Invoke(this, new DownloadEventArgs(false));
            }
        }

        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            OnFileDownloaded?.Invoke(this, new DownloadEventArgs(e.Error == null, (string)e.UserState));
        }
    }
}
