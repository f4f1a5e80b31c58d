/*
 * Platform hook for downloading a file, with an OnFileDownloaded event carrying DownloadEventArgs.
 */
using System;

namespace Dorrano.Interfaces
{
    interface IDownloader
    {
        void DownloadFile(string url,string folder,string title);
        event EventHandler<DownloadEventArgs> OnFileDownloaded;
    }
}
