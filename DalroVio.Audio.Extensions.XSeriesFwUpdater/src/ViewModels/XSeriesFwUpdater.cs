/*
 * Keeps a list of firmware-updatable remote devices, keeps the newest supported firmware for each
 * device model on local disk, and pushes it to the devices the user selects. Once the host reports
 * automations ready, saved state is loaded from disk and a feed check starts. The helper's check
 * event then merges the encrypted feed into a per-model info dictionary and downloads firmware for
 * models seen in the last 90 days. When every scheduled download has ended, the dictionary is
 * saved and the update command can be enabled. An update decrypts each needed firmware to the temp
 * folder, then worker threads upload it, at most three at a time, sharing counters guarded by two
 * lock objects. When the last upload ends, each device still updating gets a delayed reboot and is
 * watched for its new version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using System.ComponentModel.Composition;
using DalroVio.Plugins;
using DalroVio.Audio.Extensions.XSeriesFwUpdater.Model;
using System.IO;
using DalroVio.PrivateSecurity;
using DalroVio.ArmoniaProMan.Security;
using DalroVio.MVVM;
using FirmwareAutoUpdateFeedCommon;
using DalroVio.Utilities;
using DalroVio.Windows.Globalization;
using System.Windows;
using Renci.SshNet.Common;
using System.Threading;
using Armonia.UI.ViewModels.Shell;
using Armonia.UI.Shell;
using DalroVio.Audio.Extensions.XSeriesFwUpdater.Localization;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Firmware;
using DalroVio.MVVM.Enums;

namespace DalroVio.Audio.Extensions.XSeriesFwUpdater.ViewModels
{
    /// <summary>
    /// Exported through MEF; the importing constructor below receives the plugin host.
    /// </summary>
    [Export]
    public class XSeriesFwUpdater : DockableShellPane
    {
        #region Constants

        /// <summary>
        /// Folder name under the common documents path that holds the feed, the downloaded firmware
        /// and both state files.
        /// </summary>
        private readonly string FW_DOWNLOAD_PATH = "FwUpdates";
        private readonly string FEED_FILENAME = "Firmwares.xml";
        /// <summary>
        /// Binary snapshot of the per-model firmware info dictionary, written after each full
        /// download round and read back at startup.
        /// </summary>
        private readonly string DOWNLOADED_FW_FILENAME = "DownloadableFwInfos.bin";
        /// <summary>
        /// Binary map from firmware model identifier to the last time a device of that model was
        /// seen.
        /// </summary>
        private readonly string KNOWN_DEVICES_FILENAME = "KnownDevices.bin";
        /// <summary>
        /// Address the download helper fetches the encrypted feed from on every check.
        /// </summary>
        private const string UPDATE_FEED_URL = "http://firmware-feed.example/0/fwUpdate/XFirmwares.xml";
        /// <summary>
        /// Known-device entries older than this many days are dropped on load, so their models are
        /// no longer downloaded.
        /// </summary>
        private const int GC_DAYS_FOR_KNOWN_DEVICES = 90;

        /// <summary>
        /// Upper bound on simultaneous uploads, and also the number of worker threads an update
        /// batch starts.
        /// </summary>
        private const int MAX_CONCURRENT_SCP_CONN = 3;
        #endregion

        #region Fields and Properties

        /// <summary>
        /// Guards m_UploadsToFinish and m_UpdatingNum; where both locks are held, this one is
        /// always taken first.
        /// </summary>
        private object m_FinishedUploadsLock;
        
        /// <summary>
        /// Guards m_UploadsInProgress and the claiming of the next device in
        /// StartFirstNeededFwUpload.
        /// </summary>
        private object m_UploadsInProgressLock;
        /// <summary>
        /// Number of uploads currently running; StartFirstNeededFwUpload starts none while it is at
        /// MAX_CONCURRENT_SCP_CONN.
        /// </summary>
        private int m_UploadsInProgress;
        /// <summary>
        /// Uploads of the batch still to finish or fail; when it reaches zero, OnUploadsFinished
        /// runs.
        /// </summary>
        private int m_UploadsToFinish;
        /// <summary>
        /// Device count of the current batch, used to stretch the reboot delay and retry count in
        /// OnUploadsFinished.
        /// </summary>
        private int m_UpdatingNum;

        /// <summary>
        /// Backing list of shown devices, locked on itself for counting, adding and removing, and
        /// exposed read-only through RemoteEntities.
        /// </summary>
        private readonly BindableCollection<FirmwareUpdatableEntity> m_RemoteEntities;
        private FwDownloadHelper m_FwDownloadHelper;
        /// <summary>
        /// Newest supported firmware per model identifier, with download state and local paths;
        /// loading the saved snapshot replaces it wholesale.
        /// </summary>
        private Dictionary<string, DownloadableFwInfo> m_LatestDownloadableFirmwaresInfo;
        /// <summary>
        /// Model identifier to last-seen time; only models in this map get firmware entries and
        /// downloads.
        /// </summary>
        private Dictionary<string, DateTime> m_KnownDevices;

        /// <summary>
        /// True from the start of a download round until AfterAllFirmwareDownload; prevents a
        /// second round from starting.
        /// </summary>
        private bool m_IsDownloadingNewFirmwares;

        private bool m_CanDoUpdate;
        private double m_TotalDownloadPercentage;
        private string m_TotalDownloadText;

        protected DalroVio.Audio.Windows.IAudioPluginHost Host
        {
            get; private set;
        }

        public ReadOnlyBindableCollection<FirmwareUpdatableEntity> RemoteEntities { get; private set; }

        /// <summary>
        /// Counted under the list lock so it never runs while a device is being added or removed.
        /// </summary>
        public int LinkedCount
        {
            get
            {
                lock (m_RemoteEntities)
                    return m_RemoteEntities.Count(x => x.Entity.IsLinked);
            }
        }

        public int OnlineCount
        {
            get
            {
                lock (m_RemoteEntities)
                    return m_RemoteEntities.Count(x => x.Entity.IsConnected);
            }
        }

        /// <summary>
        /// Enables the check command; notifies only when the value actually changes.
        /// </summary>
        public bool CanDoCheck
        {
            get { return m_CanDoCheck; }
            set
            {
                if (m_CanDoCheck != value)
                {
                    m_CanDoCheck = value;
                    NotifyOfPropertyChange("CanDoCheck");
                }
            }
        }

        /// <summary>
        /// Enables the update command; unlike CanDoCheck, it notifies on every set, even with an
        /// unchanged value.
        /// </summary>
        public bool CanDoUpdate
        {
            get { return m_CanDoUpdate; }
            private set
            {
                m_CanDoUpdate = value;
                NotifyOfPropertyChange("CanDoUpdate");
            }
        } 

        /// <summary>
        /// Devices of the current update batch keyed by IP address; the upload callbacks find their
        /// device through the connection's IP.
        /// </summary>
        private Dictionary<string, FirmwareUpdatableEntity> m_UploadingDevices;

        private bool m_CanDoCheck;

        /// <summary>
        /// Views are told to re-read this when a batch starts and after OnUploadsFinished clears
        /// the map.
        /// </summary>
        public bool IsUploadingDevices
        {
            get { return m_UploadingDevices.Count > 0; }
        }

        public bool IsDownloadingNewFirmwares
        {
            get { return m_IsDownloadingNewFirmwares; }
            private set
            {
                if (m_IsDownloadingNewFirmwares != value)
                {
                    m_IsDownloadingNewFirmwares = value;

                    NotifyOfPropertyChange("IsDownloadingNewFirmwares");
                }
            }
        }

        /// <summary>
        /// Average progress over the firmwares scheduled for download, set by
        /// FwDownloadHelper_DownloadProgress.
        /// </summary>
        public double TotalDownloadPercentage
        {
            get { return m_TotalDownloadPercentage; }
            set
            {
                m_TotalDownloadPercentage = value;
                NotifyOfPropertyChange("TotalDownloadPercentage");
            }
        }

        public string TotalDownloadText
        {
            get { return m_TotalDownloadText; }
            set
            {
                m_TotalDownloadText = value;
                NotifyOfPropertyChange("TotalDownloadText");
            }
        }

        /// <summary>
        /// Folder under the machine-wide common documents folder; every persisted file path is
        /// built on it.
        /// </summary>
        private string FwDownloadPath
        {
            get
            {
                return System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Garsalin\\Armonia" , FW_DOWNLOAD_PATH);
            }
        }

        private string FeedFilePath
        {
            get
            {
                return Path.Combine(FwDownloadPath,FEED_FILENAME);
            }
        }

        private string DownloadedFwFilePath
        {
            get
            {
                return Path.Combine(FwDownloadPath, DOWNLOADED_FW_FILENAME);
            }
        }

        private string KnownDevicesFilePath
        {
            get
            {
                return Path.Combine(FwDownloadPath, KNOWN_DEVICES_FILENAME);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Touches no files: it wires the list, the helper events and the host events, and leaves
        /// disk access to host_OnPluginsAutomationsReady.
        /// </summary>
        [ImportingConstructor]
        public XSeriesFwUpdater(DalroVio.Audio.Windows.IAudioPluginHost host)
            : base(new Guid("B8FE4CBA-0D22-4142-B0CD-0FD5A8C287BF"), DockingRules.All, DockSide.Left, true)
        {
            if (host == null)
                throw new ArgumentNullException("host");
            Host = host;

            // Starts docked, with check enabled and update disabled until firmware is confirmed on
            // disk.
            this.Mode = DockingMode.Docked;
            TotalDownloadText = "";
            CanDoUpdate = false;
            CanDoCheck = true;

            m_RemoteEntities = new BindableCollection<FirmwareUpdatableEntity>();
            RemoteEntities = new ReadOnlyBindableCollection<FirmwareUpdatableEntity>(m_RemoteEntities);

            // The helper downloads the feed to FeedFilePath and firmware into FwDownloadPath; its
            // three events drive the check and download flow below.
            m_FwDownloadHelper = new FwDownloadHelper(FeedFilePath, FwDownloadPath);
            m_FwDownloadHelper.CheckCompleted += FwDownloadHelper_CheckCompleted;
            m_FwDownloadHelper.DownloadProgress += FwDownloadHelper_DownloadProgress;
            m_FwDownloadHelper.DownloadCompleted += FwDownloadHelper_DownloadCompleted;

            m_LatestDownloadableFirmwaresInfo = new Dictionary<string, DownloadableFwInfo>();
            m_KnownDevices = new Dictionary<string, DateTime>();

            m_UploadingDevices = new Dictionary<string, FirmwareUpdatableEntity>();

            m_UploadsToFinish = 0;
            m_UpdatingNum = 0;
            m_FinishedUploadsLock = new object();

            m_UploadsInProgress = 0;
            m_UploadsInProgressLock = new object();

            // Register them
            host.AudioSystem.RemoteEntityWrapperAdded += OnRemoteEntityAdded;
            host.AudioSystem.RemoteEntityWrapperRemoved += OnRemoteEntityRemoved;

            // A host without plugin automations never raises the ready event, so the startup load
            // and check never run for it.
            if (host is IPluginHostSupportPluginsAutomations)
            {
                (host as IPluginHostSupportPluginsAutomations).OnPluginsAutomationsReady += host_OnPluginsAutomationsReady;
            }
          
        }

        // Called by host when loaded
        void host_OnPluginsAutomationsReady(object sender, PluginHostPluginsAutomationsReadyEventArgs e)
        {
            // create directory if it doesn't exist
            if (!Directory.Exists(FwDownloadPath))
                Directory.CreateDirectory(FwDownloadPath);

            // Known devices load first because merging the feed keeps only models present in that
            // map.
            if(File.Exists(KnownDevicesFilePath))
                LoadKnownDevicesFile(KnownDevicesFilePath);

            // The saved info loads before the feed so feed entries are compared against it and
            // replace only older versions.
            if(File.Exists(DownloadedFwFilePath))
               LoadDownloadedFwFile(DownloadedFwFilePath);

            if(File.Exists(FeedFilePath))
                LoadFeedFile(FeedFilePath);
            // Evaluated on stored state, then CheckUpdateAvailability turns update off again until
            // the check and any downloads end.
            SetCanUpdateAccordingToEntityList();
            // perform a check anyway
                CheckUpdateAvailability();

        }
        
        // Called by events
        void FwDownloadHelper_CheckCompleted(FwDownloadHelper obj, FwDownloadHelper.CheckCompletedEventArgs e)
        {
            // On success the new feed is merged and downloads start, and that path re-enables the
            // commands itself; here they are re-enabled only on failure.
            if (e.Success)
            {
                Host.LogManager.Write(LogMessageType.INFO, "Check for new firmware done.");
                LoadFeedFile(e.DownloadedFeedPath);
                DownloadNewFirmwaresIfNeeded();
            }
            else
            {
                 Host.LogManager.Write(LogMessageType.INFO, "Check for new firmware encountered an error!");

                 CanDoCheck = true;
                SetCanUpdateAccordingToEntityList();
            }
        }

        void FwDownloadHelper_DownloadProgress(FwDownloadHelper obj, FwDownloadHelper.DownloadProgressEventArgs e)
        {
            m_LatestDownloadableFirmwaresInfo[e.Model].Progress = e.Percentage;
            // Example: two scheduled firmwares at 40 and 80 percent give a total of 60.
            TotalDownloadPercentage = m_LatestDownloadableFirmwaresInfo.Where(o=> o.Value.IsScheduledForDownload).Sum(o => o.Value.Progress) / m_LatestDownloadableFirmwaresInfo.Where(o => o.Value.IsScheduledForDownload).Count();
        }

        /// <summary>
        /// Whatever the outcome, the model is marked finished and its decrypted path cleared, so a
        /// later update decrypts the new file again.
        /// </summary>
        void FwDownloadHelper_DownloadCompleted(FwDownloadHelper obj, FwDownloadHelper.DownloadCompletedEventArgs e)
        {
            if (e.Success)
            {
                Host.LogManager.Write(LogMessageType.INFO, "Firmware for " + e.Model + " downloaded in " + e.FilePath);
                m_LatestDownloadableFirmwaresInfo[e.Model].FilePathLocal = e.FilePath;
                m_LatestDownloadableFirmwaresInfo[e.Model].Progress = 100;
            }
            else
            {
                Host.LogManager.Write(LogMessageType.INFO, "Error downloading firmware for model " + e.Model);
                m_LatestDownloadableFirmwaresInfo[e.Model].FilePathLocal = null;
                m_LatestDownloadableFirmwaresInfo[e.Model].Progress = 0;
            }

            m_LatestDownloadableFirmwaresInfo[e.Model].DecryptedFilePathLocal = null;
            m_LatestDownloadableFirmwaresInfo[e.Model].IsDownloadFinished = true;

            // Wait until all firmware in download are finished
            if (m_LatestDownloadableFirmwaresInfo.Where(o => o.Value.IsScheduledForDownload).All(o => o.Value.IsDownloadFinished)) 
                AfterAllFirmwareDownload();
        }

        /// <summary>
        /// Called for each upload progress report; a report where the uploaded amount equals the
        /// size counts as completion.
        /// </summary>
        void ScpClient_UploadProgress(SecureConnection sender, Renci.SshNet.Common.ScpUploadEventArgs e)
        {
            if (e.Size == e.Uploaded)
            {
                Host.LogManager.Write(LogMessageType.INFO, "Fw upload finished for device " + m_UploadingDevices[sender.IpConnected].Entity);

                lock (m_FinishedUploadsLock)
                lock (m_UploadsInProgressLock)
                {
                    m_UploadsToFinish--;
                    m_UploadsInProgress--;

                    // When the last device of the batch finishes or fails, OnUploadsFinished sends
                    // the reboots while both locks are still held.
                    if (m_UploadsToFinish <= 0)
                        OnUploadsFinished();
                }

                // A new thread tries to start the next queued device in the freed slot.
                new Thread(new ThreadStart(()=> StartFirstNeededFwUpload())).Start();
            }
            else
            {
                // Shows a rounded percentage, e.g. 3000 of 12000 bytes gives 25 in the localized
                // uploading text.
                m_UploadingDevices[sender.IpConnected].UpdateStatus = string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.Uploading), (int)Math.Round((e.Uploaded / (double)e.Size) * 100));
            }
        }

        /// <summary>
        /// A failed upload counts toward the batch like a finished one, but the device is first
        /// marked not updating, so OnUploadsFinished sends it no reboot.
        /// </summary>
        void ScpClient_ErrorOccurred(SecureConnection sender, ExceptionEventArgs e)
        {
            Host.LogManager.Write(LogMessageType.INFO, "Error uploading fw on device " + m_UploadingDevices[sender.IpConnected].Entity);

            m_UploadingDevices[sender.IpConnected].UpdateStatus = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.InstallationError);
            m_UploadingDevices[sender.IpConnected].IsUpdateInProgress = false;

            lock (m_FinishedUploadsLock)
            lock (m_UploadsInProgressLock)
            {
                m_UploadsToFinish--;
                m_UploadsInProgress--;
                if (m_UploadsToFinish <= 0)
                    OnUploadsFinished();
            }

            new Thread(new ThreadStart(()=> StartFirstNeededFwUpload())).Start();
        }


        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Only wrappers whose model implements IFirmwareUpdatableModel are tracked; all others are
        /// ignored.
        /// </summary>
        void OnRemoteEntityAdded(object sender, RemoteEntityWrapperAddedEventArgs e)
        {
            if (e.Wrapper.Model is IFirmwareUpdatableModel)
            {

                var firmwareUpdatable = new FirmwareUpdatableEntity(e.Wrapper);
                var fmwName = (e.Wrapper.Model as IFirmwareUpdatableModel).FirmwareModelIdentifier;

                DownloadableFwInfo info;
                // Attaches any firmware info already known for the model; info stays null when
                // there is no entry yet.
                m_LatestDownloadableFirmwaresInfo.TryGetValue(
                    (e.Wrapper.Model as IFirmwareUpdatableModel).FirmwareModelIdentifier.ToUpper(), out info);
                firmwareUpdatable.UpdateLatestFwInfo(info,true);

                lock (m_RemoteEntities)
                {


                    m_RemoteEntities.Add(firmwareUpdatable);
                }

                // The wrapper's property changes drive counter updates, reboot tracking and
                // version checks in OnRemoteEntityPropertyChanged.
                e.Wrapper.PropertyChanged += OnRemoteEntityPropertyChanged;
                UpdateCounters();

                // GC 
                bool checkKnown = false;
                // Records when this model was last seen, and writes the file only for a new model
                // or the first sighting on a new calendar day; seen at 23:50 and again at 00:10
                // saves twice.
                if (!m_KnownDevices.ContainsKey(fmwName))
                {
                    m_KnownDevices.Add(fmwName, DateTime.Now);
                    checkKnown = true;
                }
                else
                {
                    if (m_KnownDevices[fmwName].Date != DateTime.Now.Date)
                    {
                        m_KnownDevices[fmwName] = DateTime.Now;
                        checkKnown = true;
                    }
                }
                if (checkKnown)
                    SaveKnownDevicesFile(KnownDevicesFilePath);

                // A model first seen after the feed was loaded gets its entry from the stored feed
                // filtered to that model, leaving other models untouched.
                if (!m_LatestDownloadableFirmwaresInfo.ContainsKey(fmwName) && File.Exists(FeedFilePath))
                {
                    LoadFeedFile(FeedFilePath, fmwName);
                    SetCanUpdateAccordingToEntityList(fmwName);
                }

                // May schedule a download for the new model; returns at once if a round is already
                // running.
                DownloadNewFirmwaresIfNeeded();
            }
        }

        /// <summary>
        /// Finds the item by wrapper equality, unsubscribes from it and re-evaluates update; with
        /// no device left, update is disabled.
        /// </summary>
        void OnRemoteEntityRemoved(object sender, RemoteEntityWrapperRemovedEventArgs e)
        {
            if (e.Wrapper.Model is IFirmwareUpdatableModel)
            {

                FirmwareUpdatableEntity remove = null;

                lock (m_RemoteEntities)
                {
                    remove = m_RemoteEntities.FirstOrDefault(p => p.Entity.Equals(e.Wrapper));
                }

                if (remove != null)
                {
                   
                    lock (m_RemoteEntities)
                    {
                        
                        m_RemoteEntities.Remove(remove);
                    }

                    e.Wrapper.PropertyChanged -= OnRemoteEntityPropertyChanged;
                    UpdateCounters();
                    SetCanUpdateAccordingToEntityList();
                }
            }
        }

        void OnRemoteEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsLinked") || e.PropertyName.Equals("IsConnected"))
                UpdateCounters();

            if (e.PropertyName.Equals("IsConnected"))
            {
                var entity = sender as RemoteEntityWrapper;
                if (entity == null)
                    return;

                var firmwareUpdatableEntity = RemoteEntities.Where(o => o.Entity == entity).FirstOrDefault();
                if (firmwareUpdatableEntity == null)
                    return;

                var isConnected = entity.IsConnected;

                // During an update a dropped connection is read as the device rebooting and a
                // restored one as reboot complete; a new discovery then reconnects the device so
                // it reports its versions.
                if (!isConnected && firmwareUpdatableEntity.IsUpdateInProgress)
                {
                    Host.LogManager.Write(LogMessageType.INFO, "Entity " + firmwareUpdatableEntity.Entity + " connection down for fw update");
                    firmwareUpdatableEntity.IsRebooting = true;
                }
                else if (isConnected && firmwareUpdatableEntity.IsUpdateInProgress)
                {
                    Host.LogManager.Write(LogMessageType.INFO, "Entity " + firmwareUpdatableEntity.Entity + " connection up for fw update");

                    firmwareUpdatableEntity.IsRebootComplete = true;

                    IoC.Get<IShell>().DiscoveryRemoteEntities(); // Connect again
                }
            }

            // New versions are shown as a plain refresh when no batch is active and update is
            // allowed, or, after a reboot while update is disabled, checked against the expected
            // firmware.
            if (e.PropertyName.Equals("FirmwareVersions"))
            {
                var entity = sender as RemoteEntityWrapper;
                if (entity == null)
                    return;

                var firmwareUpdatableEntity = RemoteEntities.Where(o => o.Entity == entity).FirstOrDefault();
                if (firmwareUpdatableEntity == null)
                    return;

                if (!firmwareUpdatableEntity.IsUpdateInProgress && CanDoUpdate)
                {
                    // Simply refresh the fw version
                    firmwareUpdatableEntity.NotifyOfPropertyChange("FirmwareVersion");
                    UpdateRemoteEntityLatestFwInfo(firmwareUpdatableEntity);
                }
                else if (firmwareUpdatableEntity.IsRebootComplete && !CanDoUpdate)
                {
                    Host.LogManager.Write(LogMessageType.INFO, "Device " + firmwareUpdatableEntity.Entity + " sent new fw after reboot, checking it");
                    var ret = firmwareUpdatableEntity.CheckIfFirmwareIsUpdatedAndShowStatus(true);

                    // A non-null result triggers a new evaluation of the update command.
                    if (ret != null) // Problem, the new device fw is available
                        SetCanUpdateAccordingToEntityList();
                }
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Replaces the map from disk and drops entries past GC_DAYS_FOR_KNOWN_DEVICES, e.g. last
        /// seen 91 days ago; the file is rewritten only if something was dropped.
        /// </summary>
        private void LoadKnownDevicesFile(string serializationFile)
        {
            m_KnownDevices = Serialization.Serializer<Dictionary<string, DateTime>>.LoadBinary(serializationFile);

            var dateNow = DateTime.Now;

            // ToArray takes a snapshot so entries can be removed from the dictionary inside the
            // loop.
            var deprecatedKnownDevs = m_KnownDevices.Where(o => dateNow.Subtract(o.Value).TotalDays > GC_DAYS_FOR_KNOWN_DEVICES).ToArray();

            foreach (var dep in deprecatedKnownDevs)
            {
                m_KnownDevices.Remove(dep.Key);
            }

            if (deprecatedKnownDevs.Count() > 0)
                SaveKnownDevicesFile(serializationFile);
        }

        private void SaveKnownDevicesFile(string serializationFile)
        {
            Serialization.Serializer<Dictionary<string, DateTime>>.SaveBinary(m_KnownDevices, serializationFile);
        }

        /// <summary>
        /// Replaces the whole dictionary, so it must run before LoadFeedFile merges feed entries
        /// into it.
        /// </summary>
        private void LoadDownloadedFwFile(string serializationFile)
        { 
            // Deserialize model to encrypted firmware file
            m_LatestDownloadableFirmwaresInfo = Serialization.Serializer<Dictionary<string, DownloadableFwInfo>>.LoadBinary(serializationFile);
        }

        private void SaveDownloadedFwFile(string serializationFile)
        {
            Serialization.Serializer<Dictionary<string, DownloadableFwInfo>>.SaveBinary(m_LatestDownloadableFirmwaresInfo, serializationFile);
        }

        /// <summary>
        /// Decrypts the feed into memory, parses its version entries (a null result counts as
        /// empty), merges them into the per-model info and passes the result to the listed devices;
        /// a model argument limits both steps to that model.
        /// </summary>
        public void LoadFeedFile(string feedFilePath, string modelToSearchFor = null)
        {
            Stream memStream = new MemoryStream();

            // Decrypt the feed
            Stream feedStream = new FileStream(feedFilePath, FileMode.Open);
            DalroVio.PrivateSecurity.Cypher.Decrypt(feedStream, ref memStream);
            // Deseriailize
            var list = FwVersionDetails.GetFromStream(memStream);

            if (list == null)
                list = new List<FwVersionDetails>();

            feedStream.Close();
            memStream.Close();


            UpdateLatestAvailableAndSupportedFirmwareInfo(list, modelToSearchFor);
            UpdateRemoteEntitiesLatestFwInfo(modelToSearchFor);
        }

        /// <summary>
        /// Disables both commands while the asynchronous check runs;
        /// FwDownloadHelper_CheckCompleted continues the flow.
        /// </summary>
        private void CheckUpdateAvailability()
        {

            CanDoCheck = false;
            CanDoUpdate = false;

            m_FwDownloadHelper.CheckUpdateFileAsync(UPDATE_FEED_URL);
            
         
        }

        /// <summary>
        /// Keeps entries whose minimum host version is met and records, for each known model, the
        /// newest version; a stored entry is replaced only by a higher version, and its old
        /// downloaded file is deleted.
        /// </summary>
        private void UpdateLatestAvailableAndSupportedFirmwareInfo(List<FwVersionDetails> list, string modelToSearchFor = null)
        {
            List<FwVersionDetails> fwDet;

            if (modelToSearchFor != null && modelToSearchFor != string.Empty)
                fwDet = list.Where(o=> o.Model == modelToSearchFor).ToList();
            else
                fwDet = list;

            var armoniaHost = Host as DalroVio.MVVM.Interfaces.IHostApplication;
            var armoniaVersion = armoniaHost != null ? armoniaHost.Info.Version : Version.Parse("0.0.0.0");
            
            // Order by fw version desc
            // Keep only the firmware that are listed as known models
            foreach (FwVersionDetails o in fwDet
                .Where(o => armoniaVersion >= o.MinimumArmoniaVersion)
                .OrderByDescending(o => o.FwVersion))
            {
                if (m_KnownDevices.ContainsKey(o.Model))
                {
                    if (!m_LatestDownloadableFirmwaresInfo.ContainsKey(o.Model))
                    {
                        m_LatestDownloadableFirmwaresInfo.Add(o.Model, new DownloadableFwInfo(o));
                    }
                    else
                    {
                        var latestInfo = m_LatestDownloadableFirmwaresInfo[o.Model];
                        if (latestInfo.FwDetails.FwVersion < o.FwVersion)
                        {
                            // With the old file gone and a fresh entry in place,
                            // DownloadNewFirmwaresIfNeeded finds no local path for the model and
                            // fetches the new version.
                            if (latestInfo.FilePathLocal != null && latestInfo.FilePathLocal != string.Empty)
                            {
                                if (File.Exists(latestInfo.FilePathLocal))
                                    File.Delete(latestInfo.FilePathLocal);
                            }
                            m_LatestDownloadableFirmwaresInfo[o.Model] = new DownloadableFwInfo(o);
                        }
                    }
                }
            }
        }

        private void UpdateRemoteEntitiesLatestFwInfo(string modelToSearchFor = null)
        {
            foreach (var e in RemoteEntities)
            {
                UpdateRemoteEntityLatestFwInfo(e, modelToSearchFor);
            }
        }

        /// <summary>
        /// Skips devices of another model and devices in an update batch, so their state is not
        /// reset mid-update; a model with no info entry is left unchanged.
        /// </summary>
        private void UpdateRemoteEntityLatestFwInfo(FirmwareUpdatableEntity remoteEntity, string modelToSearchFor = null)
        {
            if (remoteEntity.Model is IFirmwareUpdatableModel)
            {
                var model = remoteEntity.Model as IFirmwareUpdatableModel;
                if (modelToSearchFor != null && modelToSearchFor != string.Empty &&
                    !string.Equals(modelToSearchFor, model.FirmwareModelIdentifier))
                    return;

                if (remoteEntity.IsUpdateInProgress)
                    return;

                DownloadableFwInfo info;
                var ret = m_LatestDownloadableFirmwaresInfo.TryGetValue(model.FirmwareModelIdentifier, out info);
                if (ret)
                {
                    remoteEntity.UpdateLatestFwInfo(info, CanDoUpdate);
                }
            }
        }

        /// <summary>
        /// Update is allowed when no device is mid-update and at least one matching device can be
        /// updated and has its model's firmware fully downloaded to a non-empty path. Example:
        /// device A idle with firmware ready and device B updating give false.
        /// </summary>
        public void SetCanUpdateAccordingToEntityList(string modelToSearchFor = null)
        {
            if (RemoteEntities.Count == 0)
            {
                CanDoUpdate = false;
                return;
            }

            bool localCanUpdate = false;

            foreach(FirmwareUpdatableEntity remoteEntity in RemoteEntities)
            {
                var firmwareModelIdentifier = (remoteEntity.Model as IFirmwareUpdatableModel).FirmwareModelIdentifier;
                var correctModelToSearch = (modelToSearchFor != null && modelToSearchFor != string.Empty) ?
                    firmwareModelIdentifier == modelToSearchFor
                    : true;

                if (remoteEntity.IsUpdateInProgress)
                {
                    localCanUpdate = false;
                    break; // one device is doing an update, nothing to do
                }
                else
                {
                    // With a model filter, only devices of that model can turn update on, but a
                    // device of any model that is mid-update still turns it off.
                    if (correctModelToSearch)
                        if (remoteEntity.CanBeUpdated && m_LatestDownloadableFirmwaresInfo[firmwareModelIdentifier].IsDownloadFinished &&
                            m_LatestDownloadableFirmwaresInfo[firmwareModelIdentifier].FilePathLocal != null && m_LatestDownloadableFirmwaresInfo[firmwareModelIdentifier].FilePathLocal != string.Empty)
                        localCanUpdate = true;
                }
                // Otherwise go on, there's a device that can be updated
            }

            CanDoUpdate = localCanUpdate;
        }
        /// <summary>
        /// Bound to the check command; starts a new feed check.
        /// </summary>
        public void SignalCheckUpdates()
        {
            CheckUpdateAvailability();
        }

        public void SignalUpdate()
        {
            UpdateFirmwareOfSelectedDevices();       
        }

        /// <summary>
        /// Selects every listed device, so the next update includes all updatable ones.
        /// </summary>
        public void SignalSelectAll()
        {
            foreach (var remoteEntity in RemoteEntities)
            {
                remoteEntity.IsSelected = true;
            }
        }

        #region Download

        /// <summary>
        /// Validates each known model's firmware: an empty path, progress below 100, a missing file
        /// or an MD5 mismatch with the feed checksum marks it unfinished. Unfinished entries are
        /// reset, scheduled and sent to the helper in one asynchronous call.
        /// </summary>
        private void DownloadNewFirmwaresIfNeeded()
        {
            if (IsDownloadingNewFirmwares)
                return;

            List<FwVersionDetails> fwsToDownload = new List<FwVersionDetails>();
            foreach (var strKnownDevice in m_KnownDevices.Keys)
            {
                DownloadableFwInfo info = null;
                if (m_LatestDownloadableFirmwaresInfo.TryGetValue(strKnownDevice.ToUpper(), out info))
                {
                    if (info.FilePathLocal == null || info.FilePathLocal == string.Empty)
                        info.IsDownloadFinished = false;
                    else if (info.Progress < 100)
                        info.IsDownloadFinished = false;
                    else if (!File.Exists(info.FilePathLocal))
                        info.IsDownloadFinished = false;
                    else if (!string.Equals(DalroVio.PrivateSecurity.Cypher.CalculateMD5(info.FilePathLocal), info.FwDetails.CheckSum.ToUpper()))
                    {
                        // The mismatching file is deleted so the model is downloaded again from
                        // scratch.
                        File.Delete(info.FilePathLocal);
                        info.IsDownloadFinished = false;
                    }

                    if (info.IsDownloadFinished == false)
                    {
                        // Progress is reset to 0 because the total percentage averages over all
                        // scheduled entries.
                        info.IsScheduledForDownload = true;
                        info.IsDownloadFinished = false;
                        info.FilePathLocal = null;
                        info.DecryptedFilePathLocal = null;
                        info.Progress = 0;
                        fwsToDownload.Add(m_LatestDownloadableFirmwaresInfo[info.FwDetails.Model].FwDetails);
                    }
                }
            }

            // With nothing to fetch, the round ends here and the commands are re-enabled;
            // otherwise AfterAllFirmwareDownload does it.
            if (fwsToDownload.Count > 0)
            {
                IsDownloadingNewFirmwares = true;
                TotalDownloadPercentage = 0;
                TotalDownloadText = DalroVio.Windows.Globalization.LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.DownloadingFirmware);
                m_FwDownloadHelper.DoDownloadAsync(fwsToDownload);
            }
            else
            {
                CanDoCheck = true;
                SetCanUpdateAccordingToEntityList();
            }
        }

        /// <summary>
        /// Device info is refreshed before update is evaluated, and saving the dictionary lets the
        /// next start keep finished downloads.
        /// </summary>
        private void AfterAllFirmwareDownload()
        {
            UpdateRemoteEntitiesLatestFwInfo();
            SaveDownloadedFwFile(DownloadedFwFilePath);
            CanDoCheck = true;
            SetCanUpdateAccordingToEntityList();
            IsDownloadingNewFirmwares = false;
        }
        #endregion

        #region Firmware upload & installation
        /// <summary>
        /// Builds the batch from selected, updatable devices not already queued or updating,
        /// decrypting each model's firmware once and skipping devices whose firmware fails to
        /// decrypt. It then resets the shared counters and starts MAX_CONCURRENT_SCP_CONN worker
        /// threads that each claim one device.
        /// </summary>
        private void UpdateFirmwareOfSelectedDevices()
        {
            CanDoUpdate = false;

            foreach (var rEntity in RemoteEntities)
            {
                if (rEntity.IsSelected && rEntity.CanBeUpdated && !m_UploadingDevices.ContainsKey(rEntity.Ip) && !rEntity.IsUpdateInProgress &&
                    rEntity.Model is IFirmwareUpdatableModel) // Problem with Model, could be an handle too, therefore we check the type
                {
                    //get model
                    var storedKey = (rEntity.Model as IFirmwareUpdatableModel).FirmwareModelIdentifier.ToUpper();

                    // A cached decrypted path is reused, so one decryption serves all devices of
                    // the same model.
                    if (m_LatestDownloadableFirmwaresInfo[storedKey].DecryptedFilePathLocal == null || m_LatestDownloadableFirmwaresInfo[storedKey].DecryptedFilePathLocal == "")
                    {
                        var decFile = DecryptFile(storedKey);
                        if (decFile == null || decFile == string.Empty)
                            continue;

                        m_LatestDownloadableFirmwaresInfo[storedKey].DecryptedFilePathLocal = decFile;
                    }

                    rEntity.UpdateStatus = DalroVio.Windows.Globalization.LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.Initialization);
                    // Keyed by IP; the key check above keeps a second item with the same IP out of
                    // the batch.
                    m_UploadingDevices.Add(rEntity.Ip, rEntity);
                    rEntity.IsUpdateInProgress = true;
                }
            }

            if (m_UploadingDevices.Count > 0)
            {
                lock (m_FinishedUploadsLock)
                {
                    // Both counters start at the batch size, e.g. five devices give five uploads
                    // to finish and five for the reboot timing.
                    m_UploadsToFinish = m_UploadingDevices.Count;
                    m_UpdatingNum = m_UploadingDevices.Count; // num of devices to update when upload finishes

                    lock (m_UploadsInProgressLock)
                    {
                        m_UploadsInProgress = 0;
                    }
                }

                // Three threads start even for one device; the surplus ones find every device
                // claimed and end.
                for (int i = 0; i < MAX_CONCURRENT_SCP_CONN; i++)
                {
                    new Thread(new ThreadStart(() => StartFirstNeededFwUpload())).Start();
                }

                CanDoCheck = false;
                NotifyOfPropertyChange("IsUploadingDevices");
            }
            else
            {
                // With nothing queued, update is re-evaluated rather than left off.
                SetCanUpdateAccordingToEntityList();
            }

        }

        /// <summary>
        /// Claims the first queued device not yet uploading and starts an asynchronous upload of
        /// the decrypted firmware to a fixed temp path on the device. The lock keeps two threads
        /// from claiming the same device, and nothing starts while the slot limit is reached.
        /// </summary>
        private void StartFirstNeededFwUpload()
        {
            lock(m_UploadsInProgressLock)
            {
                if (m_UploadsInProgress >= MAX_CONCURRENT_SCP_CONN)
                    return;

                FirmwareUpdatableEntity e;
                try
                {
                    // First throws InvalidOperationException when every device is already claimed;
                    // that ends a spare worker thread.
                    var item = m_UploadingDevices.First(o => !o.Value.IsFwUploading);
                    e = item.Value;
                }
                catch (InvalidOperationException ex)
                {
                    Host.LogManager.Write(LogMessageType.ERROR, "Exception during fw upload: " + ex);
                    return;
                }

                var model = e.Model as IFirmwareUpdatableModel;

                //get model
                var identifier = model.FirmwareModelIdentifier.ToUpper();

                var fileToBeUploaded = m_LatestDownloadableFirmwaresInfo[identifier].DecryptedFilePathLocal;

                // Marked while the lock is still held, so no other thread can claim this device.
                e.IsFwUploading = true;
                // The connection type comes from the model; its progress and error events come
                // back to this class, which finds the device by the connection's IP.
                var scpClient = SecureConnectionFactory.GetSecureConnection(model.FirmwareUpdateType, e.Ip);
                scpClient.ScpUploadProgress += new SecureConnection.ScpUploadProgressHandler(ScpClient_UploadProgress);
                scpClient.ScpErrorOccurred += new SecureConnection.ScpErrorHandler(ScpClient_ErrorOccurred);

                scpClient.SendFileAsync(fileToBeUploaded, "/tmp/update.bin");

                e.SecureConn = scpClient;

                m_UploadsInProgress++;
            }
        }

        /// <summary>
        /// Runs three shell commands on the existing connection: touch the model's watchdog path,
        /// make the uploaded file executable, and reboot after rebootTime seconds in a detached
        /// background shell so the call returns at once. Any failure marks the device as errored
        /// and not updating; otherwise the device starts checking for its new firmware.
        /// </summary>
        private void SendRebootCommand(SecureConnection connection, int rebootTime, int msecBetweenCheck, int maxRetries)
        {
            var e = m_UploadingDevices[connection.IpConnected];
            e.UpdateStatus = LocalizationManager.GetResource<string>(Helper.LocalizationSource,TextKeys.Installing);

            var fwWatchDogFullPath = (e.Entity.Model as IFirmwareUpdatableModel).FullpathForTivaReboot;

            bool success1 = connection.SendCommand("touch " +  fwWatchDogFullPath);
            bool success2 = connection.SendCommand("chmod +x /tmp/update.bin");
            bool success3 = connection.SendCommand("/usr/bin/nohup /bin/sh -c \"/bin/sleep " + rebootTime.ToString() + " ; /sbin/shutdown -r now\" &");

            if (!success1 || !success2 || !success3)
            {
                e.UpdateStatus = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.InstallationError); 
                e.IsUpdateInProgress = false;
                Host.LogManager.Write(LogMessageType.ERROR, "Error sending one command to reboot [" + e.Entity + "] for FW update!");
                return;
            }

            e.StartCheckIfNewFirmwareIsInstalled(150000, msecBetweenCheck, maxRetries);

        }

        /// <summary>
        /// Runs once per batch, inside both locks, after the last upload ends: clears upload flags,
        /// unhooks connection events, reboots only devices still marked updating, then empties the
        /// batch and re-enables the check.
        /// </summary>
        private void OnUploadsFinished()
        {
            foreach (var pair in m_UploadingDevices)
            {
                pair.Value.IsFwUploading = false;
                pair.Value.SecureConn.ScpUploadProgress -= new SecureConnection.ScpUploadProgressHandler(ScpClient_UploadProgress);
                pair.Value.SecureConn.ScpErrorOccurred -= new SecureConnection.ScpErrorHandler(ScpClient_ErrorOccurred);

                if (pair.Value.IsUpdateInProgress)
                {

                    // Integer division happens before the truncation, so the delay is 10 seconds
                    // plus 5 per full ten devices and the retries are 10 plus one per full
                    // fifteen; 25 devices give 20 seconds and 11 retries.
                    int msecRebootTime = 10 + Convert.ToInt32(Math.Truncate((double)(m_UpdatingNum / 10))) * 5;
                    // Below safety times for certain processes to terminate, otherwise file could be locked
                    int maxRetries = 10 + Convert.ToInt32(Math.Truncate((double)(m_UpdatingNum / 15))); // 15 rety
                    int msecBetweenCheck = 15000; // en of rebood process check every 15 seconds

                    SendRebootCommand(pair.Value.SecureConn, msecRebootTime, msecBetweenCheck, maxRetries);
                }
            }

            // Clearing the map ends the batch; each device keeps its own update flag and the
            // reboot check started above.
            m_UploadingDevices.Clear();
            CanDoCheck = true;
            NotifyOfPropertyChange("IsUploadingDevices");
        }

        /// <summary>
        /// Returns the cached decrypted path if one exists; null when the model has no entry, has
        /// no downloaded file or an exception occurs; and an empty string when decryption reports
        /// failure. Output goes to the user temp folder with the extension replaced, e.g. fw.bin
        /// becomes fw.dec.bin.
        /// </summary>
        private string DecryptFile(string model)
        {
            if (!m_LatestDownloadableFirmwaresInfo.ContainsKey(model))
                return null;

            if (m_LatestDownloadableFirmwaresInfo[model].FilePathLocal == null ||
                m_LatestDownloadableFirmwaresInfo[model].FilePathLocal == string.Empty)
                return null;


            if (m_LatestDownloadableFirmwaresInfo[model].DecryptedFilePathLocal != null
                && m_LatestDownloadableFirmwaresInfo[model].DecryptedFilePathLocal != string.Empty)
                return m_LatestDownloadableFirmwaresInfo[model].DecryptedFilePathLocal;

            string decPathBin = string.Empty;
            string appName = Path.GetTempPath();
            string filepath = m_LatestDownloadableFirmwaresInfo[model].FilePathLocal;
            string filename = Path.GetFileName(filepath);
            string extension = Path.GetExtension(filename); // .bin
            // LastIndexOf locates the final extension even if the same text appears earlier in the
            // name; with no extension, .dec.bin is appended instead.
            int pos = extension != null && extension != "" ? filename.LastIndexOf(extension) : -1;
         
            string newFileName = string.Empty;

            //Extracted bin
            try
            {
                // GetTempPath ends with a separator, so GetDirectoryName yields the temp folder
                // itself, which is created if missing.
                string path = Path.GetDirectoryName(appName);
                if (path.Length > 0)
                    Directory.CreateDirectory(path);

                decPathBin = Path.Combine(appName, pos >= 0 ? filename.Remove(pos, extension.Length).Insert(pos, ".dec.bin") : filename + ".dec.bin");
               
                bool success = false;
                success = Cypher.DecryptFirmware(model, filepath, decPathBin);

                if (success)
                {
                    newFileName = decPathBin;
                }
            }
            catch
            {
                return null;
            }

            return newFileName;
        }

        #endregion

        #region Counters

        /// <summary>
        /// Both counts are recomputed from the list when read, so raising the notifications is
        /// enough to refresh them.
        /// </summary>
        private void UpdateCounters()
        {
            NotifyOfPropertyChange(() => OnlineCount);
            NotifyOfPropertyChange(() => LinkedCount);
        }
        #endregion

        #endregion

        #endregion
    }
}
