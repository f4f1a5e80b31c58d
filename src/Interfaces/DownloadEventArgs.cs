/*
 * Carries a download's outcome to event handlers: whether the file was saved and, optionally, its
 * saved location.
 */
using Dorrano.Models;
using System;

namespace Dorrano.Interfaces
{
    class DownloadEventArgs : EventArgs
    {
        public bool FileSaved;
        public string _savedlocation = "";

        public DownloadEventArgs(bool fileSaved, String savedlocation = null)
        {
            FileSaved = fileSaved;
            _savedlocation = savedlocation;
        }
    }
}
