/*
 * Event data for a finished update download: a success flag plus the path of the file to run to
 * install it.
 */
using System;

namespace DalroVio.AutoUpdate
{
    public class DownloadCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Was the download successful (file if it was)?
        /// </summary>
        public bool Success;
              
        /// <summary>
        /// File to run for update install (if successful).
        /// </summary>
        public string FilePath; 
    }
}
