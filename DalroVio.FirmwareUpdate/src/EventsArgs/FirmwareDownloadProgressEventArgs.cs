/*
 * Carries a firmware download progress value, fixed when the event argument is created.
 */
using System;

namespace DalroVio.FirmwareUpdate.EventsArgs
{
    public class FirmwareDownloadProgressEventArgs : EventArgs
    {
        // Public properties
        public double Progress { get; private set; }


        // Constructors
        public FirmwareDownloadProgressEventArgs(double progress)
        {
            Progress = progress;
        }
    }
}
