/*
 * Fetches an update feed and then firmware files over HTTP, reporting each outcome through events.
 * CheckUpdateFileAsync saves the feed to FeedDownloadPath and raises CheckCompleted.
 * DoDownloadAsync starts one FirmwareDownloadClient per firmware and relays its progress as
 * DownloadProgress; on completion it checks the saved file against the feed checksum before
 * raising DownloadCompleted. m_lastDownloadedFiles links each model to the file path chosen for it
 * and is the only state shared between starting a download and judging its result. Subscribers
 * must attach before calling either method, because unreachable URLs are reported synchronously
 * inside the call.
 */
using System.Xml.Linq;
using System.Net;
using System.ComponentModel;
using System.IO;
using DalroVio.Utilities;
using System.Collections.Generic;
using System;
using DalroVio.PrivateSecurity;
using FirmwareAutoUpdateFeedCommon;

namespace DalroVio.Audio.Extensions.XSeriesFwUpdater.Model
{
    /// <summary>
    /// Helper per il download del firmware (feed e file di update per i produtts)
    /// </summary>
    public partial class FwDownloadHelper
    {
        #region "Events"
        /// <summary>
        /// Rappresenta la gestione dello stato del controllo del feed
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        public delegate void CheckCompletedHandler(FwDownloadHelper obj, CheckCompletedEventArgs e);
        /// <summary>
        /// Evento gestore dell'esito del controllo delfeed
        /// </summary>
        public event CheckCompletedHandler CheckCompleted;
        /// <summary>
        /// Identifica la gestione dello stato del download del firmware
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        public delegate void DownloadCompletedHandler(FwDownloadHelper obj, DownloadCompletedEventArgs e);
        public delegate void DownloadProgressHandler(FwDownloadHelper obj, DownloadProgressEventArgs e);
        /// <summary>
        /// Evento gestore dell'esito del download del firmware
        /// </summary>
        public event DownloadCompletedHandler DownloadCompleted;
        /// <summary>
        /// Evento gestore dello stato di progresso del download del firmware
        /// </summary>
        public event DownloadProgressHandler DownloadProgress;
        #endregion

        #region "EventArguments"
        /// <summary>
        /// Rappresenta lo stato del controllo del feed
        /// </summary>
        public class CheckCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// Indica l'esito ne download del feed
            /// </summary>
            public bool Success;
            /// <summary>
            /// Restituisce o imposta il percorso del file del feed downloadato
            /// </summary>
            public string DownloadedFeedPath;
        }
        /// <summary>
        /// Rappresenta lo stato del download del firmware
        /// </summary>
        public class DownloadCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// Restituisce o imposta il modello relativo al firmware in download
            /// </summary>
            public string Model;
            /// <summary>
            /// Indica l'esito ne download del feed
            /// </summary>
            public bool Success;
            /// <summary>
            /// Restituisce o imposta il percorso del firmware downloadato
            /// </summary>
            public string FilePath;
        }
        /// <summary>
        /// Rappresenta lo stato del download del firmware
        /// </summary>
        public class DownloadProgressEventArgs : EventArgs
        {
            /// <summary>
            /// Restituisce o imposta il modello relativo al firmware in download
            /// </summary>
            public string Model;
            /// <summary>
            /// Restituisce o imposta la percentuale relativa allo stato del dowload
            /// </summary>
            public int Percentage;
        }
        #endregion

        #region "Fields"
        /// <summary>
        /// Both paths are fixed at construction, and the properties below only expose them.
        /// </summary>
        private string m_FeedDownloadPath;
        private string m_DownloadFwDir;
        /// <summary>
        /// Maps a model name to the local path of its most recent download. Entries are never
        /// removed, and a later download of the same model overwrites the earlier path.
        /// </summary>
        private Dictionary<string,string> m_lastDownloadedFiles;
        #endregion

        #region "Properties"
        /// <summary>
        /// Restituisce o imposta il percorso del file su cui salvare il feed
        /// </summary>
        public string FeedDownloadPath { get { return m_FeedDownloadPath; } }
        /// <summary>
        /// Restituisce o imposta il percorso della directory su cui salvare i firmware
        /// </summary>
        public string DownloadFwDir { get { return m_DownloadFwDir; } }
        #endregion

        #region "Contructors"
        /// <summary>
        /// Istanzia un nuovo oggetto semplicemente impostando le variabili di percorso
        /// </summary>
        /// <param name="downloadFeedPath">Percorso del feed da scaricare</param>
        /// <param name="downloadFwDir">Percorso dell firmware in download</param>
        public FwDownloadHelper(string downloadFeedPath, string downloadFwDir)
        {
            this.m_FeedDownloadPath = downloadFeedPath;
            this.m_DownloadFwDir = downloadFwDir;
            m_lastDownloadedFiles = new Dictionary<string, string>();
        }
        #endregion

        #region "Public methods"
        /// <summary>
        /// Controlla il file del feed su uno specifico url verificandone la disponibilità
        /// </summary>
        /// <param name="updateFeedUrl">Url del feed</param>
        public void CheckUpdateFileAsync(string updateFeedUrl)
        {
            // An unreachable feed URL starts no download: CheckCompleted fires with Success false
            // and no feed path before this method returns.
            if (WebConnection.IsReachable(updateFeedUrl))
            {
                // A new WebClient is created for each call, and only its completion event is
                // wired, so feed progress is never reported.
                var client = new WebClient();
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_FeedDownloadCompleted);
                // The feed replaces whatever file is already at FeedDownloadPath.
                client.DownloadFileAsync(new Uri(updateFeedUrl), m_FeedDownloadPath);
            }
            else
            {
                if(CheckCompleted != null)
                    CheckCompleted(this, new CheckCompletedEventArgs() { Success = false });
            }
        }

        /// <summary>
        /// Gestisce il complemento del controllo del feed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webClient_FeedDownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // If a subscriber to the success event throws, the catch raises a second
            // CheckCompleted with Success false, so one check can reach subscribers as both
            // outcomes.
            try
            {
                // Both outcomes carry FeedDownloadPath, so subscribers must check Success before
                // reading that file.
                if (e.Error == null && !e.Cancelled)
                {
                    if (CheckCompleted != null)
                        CheckCompleted(this, new CheckCompletedEventArgs() { Success = true, DownloadedFeedPath = FeedDownloadPath });
                }
                else if(CheckCompleted != null)
                {
                    CheckCompleted(this, new CheckCompletedEventArgs() { Success = false, DownloadedFeedPath = FeedDownloadPath });
                }
            }
            catch { 
                if (CheckCompleted != null)
                    CheckCompleted(this, new CheckCompletedEventArgs() { Success = false, DownloadedFeedPath = FeedDownloadPath });
            }
        }

        /// <summary>
        /// Esegue il download dei firmware rappresentati dagli specifici details
        /// </summary>
        /// <param name="firmwares">Dettagli dei firmware da scaricare</param>
        public void DoDownloadAsync(List<FwVersionDetails> firmwares)
        {
            // Each firmware is handled on its own: downloads start in parallel without waiting for
            // one another, and an empty list raises nothing.
            foreach (var fwVersion in firmwares)
            {
                if (WebConnection.IsReachable(fwVersion.FileUri))
                {
                    // firmware da scaricare
                    string filename = Path.Combine(DownloadFwDir, Path.GetFileName(fwVersion.FileUri));
                    // The target is the last segment of FileUri placed inside DownloadFwDir. For
                    // example, a FileUri ending in /fw.bin gives DownloadFwDir\fw.bin, so
                    // firmwares whose URIs share a file name write to the same path. The path is
                    // recorded before the download starts so that the completion handler can find
                    // it by model.
                    m_lastDownloadedFiles[fwVersion.Model] = filename;

                    // Both handlers are wired before DownloadAsync is called, so no early event is
                    // missed. The client is then referenced only through those subscriptions.
                    FirmwareDownloadClient downloadClient = new FirmwareDownloadClient(fwVersion, filename);
                    downloadClient.DownloadProgress += new FirmwareDownloadClient.DownloadProgressHandler(fwDownloadClient_DownloadProgressChanged);
                    downloadClient.DownloadCompleted += new FirmwareDownloadClient.DownloadCompletedHandler(fwDownloadClient_DownloadFileCompleted);
                    downloadClient.DownloadAsync();
                }
                else
                {
                    // An unreachable firmware URL is reported at once, with Success false and an
                    // empty path. No map entry is written, though any entry from an earlier call
                    // for this model stays.
                    if (DownloadCompleted != null)
                        DownloadCompleted(this, new DownloadCompletedEventArgs() { FilePath = "", Model = fwVersion.Model, Success = false });
                }
            }
        }
        #endregion

        #region "Private methods"
        /// <summary>
        /// Gestisce il cambiamneto dello stato del download dei firmware
        /// </summary>
        /// <param name="sender">Mittente dell'evento</param>
        /// <param name="e">Argomenti dell'evento</param>
        private void fwDownloadClient_DownloadProgressChanged(object sender, FirmwareDownloadClient.DownloadFwProgressEventArgs e)
        {
            // Progress is forwarded unchanged with its model name, which lets subscribers tell
            // several concurrent firmware downloads apart.
            if(DownloadProgress != null)
                DownloadProgress(this, new DownloadProgressEventArgs() { Model = e.Model, Percentage = e.Percentage });
        }

        /// <summary>
        /// Gestisce il completamento del download dei firmware
        /// </summary>
        /// <param name="sender">Mittente dell'evento</param>
        /// <param name="e">Argomenti dell'evento</param>
        private void fwDownloadClient_DownloadFileCompleted(object sender, FirmwareDownloadClient.DownloadFwCompletedEventArgs e)
        {
            bool isDownloadSuccess = false;
            string filename = "";
            // A model missing from the map leaves Success false and an empty path. The stored path
            // is used rather than e.FilePath; the two match unless the same model was started
            // again meanwhile, in which case the newer path is checked.
            if (m_lastDownloadedFiles.ContainsKey(e.Model))
            {
                filename = m_lastDownloadedFiles[e.Model];
                // Success needs both a clean transfer and a checksum match: the result of
                // Cypher.CalculateMD5 is compared, ordinally and case-sensitively, with the
                // upper-cased feed checksum. e.IsValid is tested first, so no hash is computed for
                // a failed transfer.
                if (e.IsValid && String.Equals(Cypher.CalculateMD5(filename), e.CheckSum.ToUpper()))
                    isDownloadSuccess = true;
            }

            // Raised for every finished download, whether it succeeded or not.
            if(DownloadCompleted != null)
                DownloadCompleted(this, new DownloadCompletedEventArgs() { FilePath = filename, Model = e.Model, Success = isDownloadSuccess });
        }
        #endregion
    }
}
