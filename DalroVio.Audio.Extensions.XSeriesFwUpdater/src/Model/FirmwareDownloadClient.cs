/*
 * Wraps one WebClient per firmware file. The constructor binds the client's progress and
 * completion events, and DownloadAsync starts writing the file at Version.FileUri to Filename. The
 * two handlers turn the WebClient notifications into this class's own events, each carrying the
 * model name. Completion reports validity only from the transfer outcome and passes the checksum
 * along for the caller to verify.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Xml.Linq;
using FirmwareAutoUpdateFeedCommon;

namespace DalroVio.Audio.Extensions.XSeriesFwUpdater.Model
{
    /// <summary>
    /// Helper per il download del firmware (feed e file di update per i produtts)
    /// </summary>
    public partial class FwDownloadHelper
    {
        #region "Firmware Download Client"
        /// <summary>
        /// Nested and protected, so only FwDownloadHelper and types derived from it can create it.
        /// </summary>
        protected class FirmwareDownloadClient
        {
            #region "Events"
            public delegate void DownloadCompletedHandler(FirmwareDownloadClient obj, DownloadFwCompletedEventArgs e);
            public delegate void DownloadProgressHandler(FirmwareDownloadClient obj, DownloadFwProgressEventArgs e);
            public event DownloadCompletedHandler DownloadCompleted;
            public event DownloadProgressHandler DownloadProgress;
            #endregion

            #region "Events arguments"
            public class DownloadFwCompletedEventArgs : EventArgs
            {
                public string Model;
                public string CheckSum;
                public bool IsValid;
                public string FilePath;
            }
            public class DownloadFwProgressEventArgs : EventArgs
            {
                public string Model;
                public int Percentage;
            }
            #endregion

            #region "Properties"
            public WebClient WebDownloadClient { get; set; }
            public FwVersionDetails Version { get; set; }
            public string Filename { get; set; }
            #endregion
            
            private void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
            {
                // Version is read when the event fires, so it must still be non-null whenever the
                // WebClient reports.
                if(DownloadProgress != null)
                    DownloadProgress(this, new DownloadFwProgressEventArgs() { Model = Version.Model, Percentage = e.ProgressPercentage });
            }

            private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
            {
                // IsValid is true only when the transfer neither failed nor was cancelled.
                // FilePath is the target given at construction, not a path read back from the
                // WebClient.
                if(DownloadCompleted != null)
                    DownloadCompleted(this, new DownloadFwCompletedEventArgs() { Model = Version.Model, FilePath = Filename, CheckSum = Version.CheckSum, IsValid = (e.Error == null && !e.Cancelled) });
            }

            public FirmwareDownloadClient(FwVersionDetails version, string filename)
            {
                this.Version = version;
                this.Filename = filename;

                // Each instance gets its own WebClient, which lets downloads run concurrently,
                // since a single WebClient rejects a second async operation while one is in
                // progress.
                WebDownloadClient = new WebClient();
                WebDownloadClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
                WebDownloadClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            }

            public void DownloadAsync()
            {
                // Version.FileUri must be an absolute URI, or the Uri constructor throws here
                // synchronously, before any event is raised.
                WebDownloadClient.DownloadFileAsync(new Uri(Version.FileUri), Filename);
            }
        }
        #endregion
    }
}
