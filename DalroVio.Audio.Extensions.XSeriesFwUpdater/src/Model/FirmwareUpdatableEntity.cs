using System;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Plugins;
using DalroVio.Audio.Extensions.XSeriesFwUpdater.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.PrivateSecurity;
using DalroVio.ArmoniaProMan.Security;
using DalroVio.Windows;
using DalroVio.Windows.Globalization;
using Armonia.UI.ViewModels;
using Armonia.UI.Shell;


namespace DalroVio.Audio.Extensions.XSeriesFwUpdater.Model
{
    /// <summary>
    /// Contraccola dell'entità remota che aggiunge alcune informazioni riguardanti l'update del firmware del device
    /// </summary>
    public class FirmwareUpdatableEntity : PropertyChangedBase
    {
        #region "Costants"
        public const int DEFAULT_INTERVAL_BETWEEN_CHECK = 15000;
        public const int DEFAULT_MAX_CHECK_RETRY = 10;
        #endregion

        #region "Fields"
        private RemoteEntityWrapper m_entity;
        private bool m_IsSelected;
        private bool m_CanBeUpdated;                                                    // l'entità è predisposta per l'aggiornamento fw
        private string m_UpdateStatus;                                                  // stato dell'update
        private bool m_IsUpdateInProgress;                                              // è possibile aggiornare il firmware
        private string m_LastAvailableFwVersion;                                        // stringa rappresentativa dell'ultima versione fw disponibile
        private int m_IntervalBetweenCheck;                                             // intervallo tra un retry e un altro
        private int m_MaxCheckRetry;                                                    // massimo numero di retry per la verifica dell'installazione del fw
        private int m_ActualCheckRetry;                                                 // attuale numero di retry per la verifica dell'installazione del fw
        private System.Threading.Timer m_CheckIfInstallationIsSuccessfullTimer;         // timer per eseguire un nuovo reload dell'inventario per verificare se l'installazione del fw è effettivamente andata a buon fine        
        #endregion

        #region "Properties"
        /// <summary>
        /// Restituisce l'entità remota
        /// </summary>
        public RemoteEntityWrapper Entity { get { return m_entity; } }
        /// <summary>
        /// Restituisce un valore che indica se l'item è stato selezionatoo meno (procedura di update)
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                if(value != m_IsSelected)
                {
                    m_IsSelected = value;
                    NotifyOfPropertyChange(() => IsSelected);
                }
            } 
        }

        /// <summary>
        /// Restituisce un valore che indica se il dispositivo ha la versione del seriale indicata
        /// </summary>
        public bool? HasLatestFwVersion
        {
            get
            {
                if((FwVersion == null) || (LastAvailableFwVersion == null))
                    return null;

                return (FwVersion >= LastAvailableFwVersion); 
            }
        }
        /// <summary>
        /// Restituisce un valore che indica se l'entità è predisposta per l'aggiornamento fw [SET]
        /// </summary>
        public bool CanBeUpdated
        {
            get
            {
                return m_CanBeUpdated;
            }
            set
            {
                if (m_CanBeUpdated != value)
                {
                    m_CanBeUpdated = value;
                    this.NotifyOfPropertyChange(() => CanBeUpdated);
                }
            }
        }
        /// <summary>
        /// Restituisce lo stato dell'update dell'entità [SET]
        /// </summary>
        public string UpdateStatus
        {
            get
            {
                return m_UpdateStatus;
            }
            set
            {
                if(value != m_UpdateStatus)
                {
                    m_UpdateStatus = value;
                    NotifyOfPropertyChange(() => UpdateStatus);
                }
            }
        }
        /// <summary>
        /// Restituisce o Imposta un valore che indica se il fw update è stato lanciato per questo dispositino
        /// </summary>
        public bool IsUpdateInProgress
        {
            get
            {
                return m_IsUpdateInProgress;
            }
            set
            {
                if(value != m_IsUpdateInProgress)
                {
                    m_IsUpdateInProgress = value;
                    NotifyOfPropertyChange(() => IsUpdateInProgress);
                }
            }
        }

        /// <summary>
        /// Restituisce la rappresentazione testuale dell'ultima versione del firmware disponibile
        /// </summary>
        public string LastAvailableFirmwareVersion
        {
            get
            {
                return m_LastAvailableFwVersion;
            }
            set
            {
                if(value != m_LastAvailableFwVersion)
                {
                    m_LastAvailableFwVersion = value;
                    NotifyOfPropertyChange(() => LastAvailableFirmwareVersion);
                }
            }     
        }
        /// <summary>
        /// Restituisce la versione dell'ultima release del firmware disponibile
        /// </summary>
        public Version LastAvailableFwVersion
        {
            get
            {
                Version version;
                bool success = Version.TryParse(LastAvailableFirmwareVersion, out version);
                return (success ? version : null);
            }
        }
        /// <summary>
        /// Restituisce la rappresentazione testuale della versione dell'attuale firmware del dispositivo
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                if (m_entity.FirmwareVersions != null && m_entity.FirmwareVersions.Count > 0)
                {
                    var firmwareVersions = new System.Text.StringBuilder();
                    if (m_entity.FirmwareVersions.Count > 1)
                        foreach (var entry in m_entity.FirmwareVersions)
                            firmwareVersions.Append(string.Format("{0} : {1}{2}", entry.Key, entry.Value, "  "));
                    else
                        firmwareVersions.Append(m_entity.FirmwareVersions.Values.ElementAt(0));
                    return firmwareVersions.ToString();
                }

                return string.Empty;
            }
        }
        /// <summary>
        /// Restituisce la versione del firmware relativa al device
        /// </summary>
        public Version FwVersion
        {
            get
            {
                Version version;
                bool success = Version.TryParse(FirmwareVersion, out version);
                return (success ? version : null);
            }
        }
        /// <summary>
        /// Restituisce l'indirizzo ip del dispositivo
        /// </summary>
        public string Ip
        {
            get
            {
                string communicationId = m_entity.CommunicationId;
                string communicationId_ip = communicationId.Substring(communicationId.IndexOf("_") + 1);
                communicationId_ip = communicationId_ip.Split(new char[] { ':' }).FirstOrDefault(); // c'è anche la porta che non ci interessa

                return communicationId_ip;
            }
        }
        /// <summary>
        /// Restituisce il modello del sistema automatico
        /// </summary>
        public IEntityModel Model
        {
            get { return m_entity.Model; }
        }
        /// <summary>
        /// Restituisce o imposta un valore che indica se il prodotto in aggiornamento ha iniziato la fase di reboot
        /// </summary>
        public bool IsRebooting { get; set; }
        /// <summary>
        /// Restituisce o imposta un valore che indica se il prodotto in aggiornamento ha completatotla fase di reboot
        /// </summary>
        public bool IsRebootComplete { get; set; }
        /// <summary>
        /// Restituisce un valore che indica se il firmware viene quinid caricato sul device
        /// </summary>
        public bool IsFwUploading = false;
        /// <summary>
        /// Restituisce o imposta un valore che rappresenta la descrizione della sicurezza di connessione
        /// </summary>
        public SecureConnection SecureConn { get; set; }
        #endregion

        #region "Contructors"
        /// <summary>
        /// Istanzia un nuovo elemento
        /// </summary>
        /// <param name="entity">Entità remota</param>
        public FirmwareUpdatableEntity(RemoteEntityWrapper entity)
        {
            m_entity = entity;

            m_CheckIfInstallationIsSuccessfullTimer = new System.Threading.Timer(OnCheckIfInstallationIsSuccessfullTimerTick);
            m_CheckIfInstallationIsSuccessfullTimer.Change(-1, -1);
            m_IntervalBetweenCheck = DEFAULT_INTERVAL_BETWEEN_CHECK;
            m_MaxCheckRetry = DEFAULT_MAX_CHECK_RETRY;
            m_ActualCheckRetry = 0;

            #region "defaults"
            UpdateStatus = "";
            CanBeUpdated = false;
            IsFwUploading = false;
            IsRebooting = false;
            IsRebootComplete = false;
            IsUpdateInProgress = false;
            LastAvailableFirmwareVersion = "n/a";
            SecureConn = null;
            #endregion
        }
        #endregion

        #region "Public Methods"
        /// <summary>
        /// Verifica se l'update del firmware è andato a buon fine e restituisce il relativo messaggio
        /// </summary>
        /// <param name="updateStartedFromOutside">Se il check viene richiesto dal plugin esterno e non si tratta di un retry interno</param>
        /// <returns>Messaggio identificativo dell'esito</returns>
        public bool? CheckIfFirmwareIsUpdatedAndShowStatus(bool updateStartedFromOutside = false)
        {
            if (!updateStartedFromOutside)
            {
                m_ActualCheckRetry++;
            }
            


            if (this.Entity.IsConnected && this.IsRebootComplete)
            {
                // il dispositivo ha iniziato il reboot esperisce ancora una volta la connessione dopo un inventory e quindi 
                // il firmware è stato aggiornato
                if (this.HasLatestFwVersion == true)
                {
                    NotifyOfPropertyChange(() => FirmwareVersion);
                    UpdateStatus = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.InstallationSuccess); /* "Installazione completata. Ora è necessario abilitare l'uso remoto." */
                    m_CheckIfInstallationIsSuccessfullTimer.Dispose();
                    IsSelected = false;
                    IsUpdateInProgress = false;
                    IsRebooting = false;
                    IsRebootComplete = false;

                    IoC.Get<IAudioPluginHost>().LogManager.Write(LogMessageType.INFORMATION, "Correctly updated fw of device " + this.Entity);

                    return true;
                }
                else
                {
                    SignalInstallationFailed("Fw update error for " + this.Entity + " because is connected and has completed the reboot but the firmware is not updated.");
                    return false; // update non andato a buon fine
                }
            }
            else
            {
                // il dispositivo non si è ancora riconnesso, quindi l'update è ancora in corso; si riprova
                if (m_ActualCheckRetry < m_MaxCheckRetry)
                {
                    // c'è ancora un un retry disponibile
                    if(updateStartedFromOutside)
                        IoC.Get<IAudioPluginHost>().LogManager.Write(LogMessageType.INFORMATION, "Unsuccessfull side-retry to get updated fw from " + this.Entity);
                    else
                    {
                        try
                        {
                            m_CheckIfInstallationIsSuccessfullTimer.Change(m_IntervalBetweenCheck, -1);
                        }
                        catch (ObjectDisposedException)
                        {
                            // il timer è già stato rilasciato da un controllo concluso
                        }
                        IoC.Get<IAudioPluginHost>().LogManager.Write(LogMessageType.INFORMATION, m_ActualCheckRetry + "° unsuccessfull retry to get updated fw from " + this.Entity);
                    }

                    return null;  // per ora non termina
                }
                else
                {
                    // non c'è più un retry disponibile, quindi l'update è fallito
                    SignalInstallationFailed("Fw update error after max retries limit for " + this.Entity);
                    return false; // update non andato a buon fine
                }
            }
        }

        private void SignalInstallationFailed(string logMessage)
        {
            UpdateStatus = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.InstallationError); /* "Errore nell'installazione del firmware." */
            m_CheckIfInstallationIsSuccessfullTimer.Dispose();
            IsUpdateInProgress = false;
            IsRebooting = false;
            IsRebootComplete = false;
            IoC.Get<IAudioPluginHost>().LogManager.Write(LogMessageType.INFORMATION, logMessage);  
        }

        /// <summary>
        /// Al tick del timer controlla effettivamente se l'installazione del firmware è andata a buon di fine
        /// </summary>
        /// <param name="userState">Informazioni sullo stato dell'oggetto timer</param>
        private void OnCheckIfInstallationIsSuccessfullTimerTick(object userState)
        {
            IoC.Get<IAudioPluginHost>().LogManager.Write(LogMessageType.INFORMATION, "Device " + this.Entity + " requested discovery to verify its fw");
            IoC.Get<IShell>().DiscoveryRemoteEntities();

            CheckIfFirmwareIsUpdatedAndShowStatus(false);
        }

        /// <summary>
        /// Avvia il controllo dell'installazione del firmware
        /// </summary>
        /// <param name="delay">Ritardo nella sottomissione</param>
        /// <param name="interval">Intervallo di tempo tra il retry</param>
        /// <param name="maxRetries">Numero massimo di retry</param>
        public void StartCheckIfNewFirmwareIsInstalled(int delay, int interval = 15000, int maxRetries = 10)
        {
            m_IntervalBetweenCheck = interval;
            m_MaxCheckRetry = maxRetries;
            m_ActualCheckRetry = 0;
            m_CheckIfInstallationIsSuccessfullTimer = new System.Threading.Timer(OnCheckIfInstallationIsSuccessfullTimerTick);
            m_CheckIfInstallationIsSuccessfullTimer.Change(delay, -1);
        }
        /// <summary>
        /// Aggiorna le informazioni dell'ultimo fw disponibile per l'entità
        /// </summary>
        /// <param name="fwInfo"></param>
        /// <param name="selectIfUpdatable">Indica se automaticamente l'elemento dev'essere selezionato</param>
        public void UpdateLatestFwInfo(DownloadableFwInfo fwInfo, bool selectIfUpdatable = true)
        {
            if (fwInfo == null) return;

            if(this.IsFwUploading)
                return;

            // if the update is in progress
            if(this.IsUpdateInProgress)
                return;

            this.LastAvailableFirmwareVersion = fwInfo.FwDetails.Version;

            if((this.FwVersion != null) && (fwInfo.FwDetails.FwVersion != null))
            {
                // there are available firmware updates
                if ((this.FwVersion <= fwInfo.FwDetails.FwVersion))
                {
                    if (this.HasLatestFwVersion == true)
                    {
                        this.CanBeUpdated = true;
                        this.IsSelected = false;
                        this.UpdateStatus = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.UpToDateFirmwareShort); /* "Aggiornata" */
                    }
                    else if (fwInfo.IsDownloadFinished && fwInfo.FilePathLocal != null && fwInfo.FilePathLocal != string.Empty)
                    {
                        this.CanBeUpdated = true;
                        this.IsSelected = selectIfUpdatable;
                        this.UpdateStatus = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.UpdateReady); /* "Pronta per l'aggiornamento" */
                    }
                    else
                    {
                        this.CanBeUpdated = false;
                        this.IsSelected = false;
                        this.UpdateStatus = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.DownloadNeeded); /* "E' necessario scaricare il firmware" */
                    }

                }
                else
                {
                    this.CanBeUpdated = true;
                    this.IsSelected = false;
                    this.UpdateStatus = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.UpToDateFirmwareShort); /* "Aggiornata" */
                }

            }
        }
        #endregion
    }
}
