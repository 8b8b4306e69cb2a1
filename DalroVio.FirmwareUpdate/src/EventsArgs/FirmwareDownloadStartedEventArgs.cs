/*
 * Event data listing the firmware versions about to be downloaded when a firmware download starts.
 */
using FirmwareAutoUpdateFeedCommon;
using System;
using System.Collections.Generic;

namespace DalroVio.FirmwareUpdate.EventsArgs
{
    public class FirmwareDownloadStartedEventArgs : EventArgs
    {
        // Public properties
        public List<FwVersionDetails> FirmwaresToDownload { get; private set; }

        // Constructors
        public FirmwareDownloadStartedEventArgs(IEnumerable<FwVersionDetails> firmwaresToDownload)
        {
            // The input sequence is copied into a new list, so later changes to the caller's
            // collection do not show here.
            FirmwaresToDownload = new List<FwVersionDetails>(firmwaresToDownload);
        }
    }
}
