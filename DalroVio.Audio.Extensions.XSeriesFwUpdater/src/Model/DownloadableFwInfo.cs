/*
 * Holds one firmware release together with the local download state tracked for it. The feed
 * details are fixed at construction, while the local paths, the scheduling and completion flags
 * and the progress are set afterwards by callers. The class is marked serializable, so every field
 * except the decrypted path travels with a serialized instance.
 */
using FirmwareAutoUpdateFeedCommon;
using System;

namespace DalroVio.Audio.Extensions.XSeriesFwUpdater.Model
{
    /// <summary>
    /// Informazioni sul nuovo firmware
    /// </summary>
    [Serializable()]
    public class DownloadableFwInfo
    {
        #region "Fields"
        private FwVersionDetails m_fwDetails;               // dettaglio specifico del firmware
        /// <summary>
        /// Excluded from serialization, so a deserialized instance always comes back with this path
        /// null, even if it was set before.
        /// </summary>
        [NonSerialized]
        private string m_DecryptedFilePathLocal;               // e non serializzabile
        #endregion

        #region "Properties"
        /// <summary>
        /// Restituisce i dettagli relativi all'ultimo firmware rilasciato per un dispositivo
        /// </summary>
        public FwVersionDetails FwDetails { get { return m_fwDetails; } }
        /// <summary>
        /// Restituisce o imposta il percorso fisico locale del file del firmware
        /// </summary>
        public string FilePathLocal { get; set; }
        /// <summary>
        /// Restituisce o imposta il percorso fisico locale del file del firmware ma DECRIPTATO
        /// </summary>
        public string DecryptedFilePathLocal
        {
            get { return m_DecryptedFilePathLocal; }
            set { m_DecryptedFilePathLocal = value; }
        }
        /// <summary>
        /// Restituisce o imposta un valore che indica se il fw è stato scheduleto per il download
        /// </summary>
        public bool IsScheduledForDownload { get; set; }
        /// <summary>
        /// Restituisce o imposta un valore che indica se il fw è stato downloadato
        /// </summary>
        public bool IsDownloadFinished { get; set; }
        /// <summary>
        /// Restituisce o imposta il progresso del download del firmware
        /// </summary>
        public double Progress { get; set; }
        #endregion

        #region "Contructors"
        /// <summary>
        /// Istanzia un nuovo oggetto con lo specificofedd
        /// </summary>
        /// <param name="fwInfo">Informazioni sul nuovo firmware</param>
        public DownloadableFwInfo(FwVersionDetails fwInfo)
        {
            // The details are stored as given, with no null check. Every other member starts empty
            // or false, so a new instance reads as not scheduled, not downloaded and at 0
            // progress.
            m_fwDetails = fwInfo;
            FilePathLocal = null;
            DecryptedFilePathLocal = null;
            IsScheduledForDownload = false;
            IsDownloadFinished = false;
            Progress = 0;
        }
        #endregion
    }
}
