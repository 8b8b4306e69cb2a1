/*
 * Event data carrying a download's progress as an integer percentage.
 */
using System;

namespace DalroVio.AutoUpdate
{
    public class DownloadProgressEventArgs : EventArgs
    {
        /// <summary>
        /// The progress as a percentage of the download.
        /// </summary>
        public int Percentage;
    }
}
