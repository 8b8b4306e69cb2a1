/*
 * Runs firmware updates for a batch of device entities through one shared instance.
 * UpdateFirmwares keeps only connected entities that are not already updating and have a decrypted
 * firmware file, creates a handler for each and queues the pair; startFirmwareUpdates then starts
 * one thread per queued device while the SCP or non-SCP upload cap allows. Handler events are
 * routed back to their entity through the queue, and each completion frees an upload slot and
 * finalizes the device, either at once or, for models that wait for others, only after all such
 * uploads end. Finalizing sends the reboot through the handler and then watches for installation;
 * IsUpdatesRunning returns to false once the installation count reaches zero. m_updateQueue
 * doubles as the lock for the queue and upload counters, and m_updateLocker guards the running
 * flag and total count.
 */
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;
using DalroVio.FirmwareUpdate.Model;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.FirmwareUpdate
{
    /// <summary>
    /// Class used to update the firmware of all amplifiers supported by the SDK
    /// </summary>
    public class FirmwareUpdater : PropertyChangedBase
    {
        #region Singleton implementation

        /// <summary>
        /// Lock used only while creating the shared instance.
        /// </summary>
        private static readonly object m_istanceLocker = new object();

        private static FirmwareUpdater m_istance = null;
        /// <summary>
        /// Retrieves the current instance. If the instance does not exists a new one is instantiated
        /// </summary>
        public static FirmwareUpdater Istance
        {
            get
            {
                // Double-checked creation: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both passed the outer test from each
                // creating an instance.
                if (object.Equals(m_istance, null))
                {
                    lock (m_istanceLocker)
                    {
                        if (object.Equals(m_istance, null))
                            m_istance = new FirmwareUpdater();
                    }
                }

                return m_istance;
            }
        }

        #endregion Singleton implementation

        /// <summary>
        /// Caps on uploads in flight, counted separately for SCP and non-SCP models and checked in
        /// startFirmwareUpdates.
        /// </summary>
        private const int MAX_UPLOADS = 50;
        private const int MAX_SCP_UPLOADS = 50;

        private bool m_isUpdatesRunning;

        /// <summary>
        /// Entities whose reboot command was sent and whose firmware installation is being checked;
        /// ForceUpdateStop searches here first.
        /// </summary>
        private readonly ThreadSafeList<BaseFirmwareUpdateableEntity> m_devicesWaitingForInstallation;
        /// <summary>
        /// Handler to entity map for every queued update; it is also the lock object for itself and
        /// the upload counters. Entries leave the map when their device is finalized.
        /// </summary>
        private readonly Dictionary<IFirmwareUpdateHandler, BaseFirmwareUpdateableEntity> m_updateQueue;
        
        /// <summary>
        /// Queued devices whose installation has not yet concluded, either successfully or with a
        /// failure; when it reaches zero, IsUpdatesRunning is cleared.
        /// </summary>
        private int m_totalUpdatingCount;
        /// <summary>
        /// Uploads still running for models that must wait for the others; when the last one ends,
        /// all of them are finalized together.
        /// </summary>
        private int m_waitOthersCount;
        /// <summary>
        /// Copied from m_waitOthersCount after queuing and decremented by each finalizeUpload call.
        /// With three waiting devices, the successive finalizations see 2, 1 and 0 remaining
        /// uploads.
        /// </summary>
        private int m_waitForFinalizeCount;

        /// <summary>
        /// Uploads in flight, incremented when an upload thread starts and decremented on
        /// completion or error.
        /// </summary>
        private int m_currentUploads;
        private int m_currentScpUploads;

        /// <summary>
        /// Guards the check-and-set of IsUpdatesRunning and changes to m_totalUpdatingCount.
        /// </summary>
        private readonly object m_updateLocker = new object();

        public bool IsUpdatesRunning
        {
            get { return m_isUpdatesRunning; }

            set
            {
                // Notifies only on a real change, so repeated sets raise no event.
                if (m_isUpdatesRunning == value) 
                    return;

                m_isUpdatesRunning = value;
                OnPropertyChanged(nameof (IsUpdatesRunning));
            }
        }

        private FirmwareUpdater()
        {
            m_devicesWaitingForInstallation = new ThreadSafeList<BaseFirmwareUpdateableEntity>();
            m_updateQueue = new Dictionary<IFirmwareUpdateHandler, BaseFirmwareUpdateableEntity>();
        }

        #region Events recall

        /// <summary>
        /// A completion from a handler that is no longer queued is logged and dropped; otherwise it
        /// goes through the shared completion path.
        /// </summary>
        private void handler_Completed(object sender, FirmwareUpdateCompletedEventArgs e)
        {
            if (!(sender is IFirmwareUpdateHandler handler))
                return;

            if (!tryGetDevice(handler, out BaseFirmwareUpdateableEntity remoteDevice))
            {
                LogManager.WriteError(
                    $"Upload completed on device {e.DeviceIp} but there is no entity for the handler");
                return;
            }
            LogManager.WriteInformation($"Fw upload finished for device {remoteDevice.Entity}");
            onDeviceFirmwareUpdateComplete(handler, remoteDevice);
        }

        /// <summary>
        /// Reports the error to the entity and flags it before using the normal completion path, so
        /// the upload slot is freed and finalizeUpload sees IsInError and skips the reboot.
        /// </summary>
        private void handler_Error(object sender, FirmwareUpdatingErrorEventArgs e)
        {
            if (!(sender is IFirmwareUpdateHandler handler))
                return;

            if (!tryGetDevice(handler, out BaseFirmwareUpdateableEntity remoteDevice))
            {
                LogManager.WriteError($"An error occurred while updating device with ip '{e.DeviceIp}' but can't find the related updating entity.{e.Exception?.GetLogMessage()}");
                return;
            }
            LogManager.WriteError($"Error uploading fw on device {remoteDevice.Entity}{e.Exception?.GetLogMessage()}");
            remoteDevice.OnFirmwareUpdateError(e);
            remoteDevice.IsInError = true;
            onDeviceFirmwareUpdateComplete(handler, remoteDevice);
        }

        /// <summary>
        /// Progress from a handler that is not queued is ignored without logging.
        /// </summary>
        private void handler_Progress(object sender, FirmwareUpdatingEventArgs e)
        {
            if (!(sender is IFirmwareUpdateHandler handler))
                return;

            if (!tryGetDevice(handler, out BaseFirmwareUpdateableEntity remoteDevice))
                return;

            remoteDevice.OnFirmwareUpdateProgress(e);
        }

        /// <summary>
        /// Shared by InstallationCompleted and InstallationFailed and called directly when
        /// finalization fails. The count drops before the sender is checked, so every call counts.
        /// </summary>
        private void device_InstallationCompleted(object sender, EventArgs e)
        {
            lock (m_updateLocker)
            {
                m_totalUpdatingCount--;

                if (m_totalUpdatingCount <= 0)
                    IsUpdatesRunning = false;
            }

            if (!(sender is BaseFirmwareUpdateableEntity device))
                return;
            
            m_devicesWaitingForInstallation.Remove(device);
            // Unsubscribing from both events keeps a later event from the same entity from
            // lowering the count a second time.
            device.InstallationFailed -= device_InstallationCompleted;
            device.InstallationCompleted -= device_InstallationCompleted;
        }

        #endregion Events recall

        /// <summary>
        /// Reads under the queue lock because handler events arrive on the upload threads.
        /// </summary>
        private bool tryGetDevice(IFirmwareUpdateHandler handler, out BaseFirmwareUpdateableEntity device)
        {
            lock (m_updateQueue)
                return m_updateQueue.TryGetValue(handler, out device);
        }

        private void attachHandlerEvents(IFirmwareUpdateHandler handler)
        {
            handler.Progress += handler_Progress;
            handler.Completed += handler_Completed;
            handler.Error += handler_Error;
        }

        private void detachHandlerEvents(IFirmwareUpdateHandler handler)
        {
            handler.Progress -= handler_Progress;
            handler.Completed -= handler_Completed;
            handler.Error -= handler_Error;
        }

        /// <summary>
        /// Returns at once when the entity is not marked as updating. Otherwise it detaches the
        /// handler, sends the finalize or reboot command, and either fails the device or starts the
        /// installation check, and it disposes the handler in both cases.
        /// </summary>
        private void finalizeUpload(IFirmwareUpdateHandler handler, BaseFirmwareUpdateableEntity device)
        {
            if (!device.IsUpdateInProgress) return;

            detachHandlerEvents(handler);

            // Interlocked because waiting devices are finalized concurrently on separate tasks.
            var otherUploads = Interlocked.Decrement(ref m_waitForFinalizeCount);

            device.OnFirmwareUpdateFinalizing();
            LogManager.WriteInformation("Sending reboot command to {0}", device.Entity);


            // if fails we force the device end
            if (device.IsInError || !handler.Finalize(otherUploads))
            {
                // Failure path, taken when the upload already errored or Finalize returns false:
                // the entity is failed and its installation is counted as concluded at once, so
                // IsUpdatesRunning can still clear.
                device.OnFirmwareUpdateError(new FirmwareUpdatingErrorEventArgs(device.Entity.CommunicationAddress.ToString(), null));
                device.IsInError = true;
                device.IsUpdateInProgress = false;
                LogManager.WriteError("Error sending one command to reboot [ {0} ] for FW update!", device.Entity);
                handler.Dispose();
                device_InstallationCompleted(device, EventArgs.Empty);
                return;
            }

            LogManager.WriteInformation("Reboot command sent to {0}", device.Entity);
            // Removing before adding keeps the entity from being subscribed twice if it is
            // finalized again.
            device.InstallationFailed -= device_InstallationCompleted;
            device.InstallationCompleted -= device_InstallationCompleted;
            device.InstallationFailed += device_InstallationCompleted;
            device.InstallationCompleted += device_InstallationCompleted;
            m_devicesWaitingForInstallation.Add(device);
            // The handler derives the delay before the installation check from how many
            // finalizations remain.
            device.StartCheckIfNewFirmwareIsInstalled(handler.GetStartCheckFwUpdateDelay(otherUploads));
            handler.Dispose();
        }

        /// <summary>
        /// Once the queue is empty, the decrypted firmware files are cleared through the download
        /// manager. Callers hold the queue lock.
        /// </summary>
        private void notifyIfAllUploadEnded()
        {
            if (m_updateQueue.Count != 0)
                return;

            FirmwareDownloadManager.Istance.ClearDecryptedFirmwares();
        }

        //LOCKED
        private void onDeviceFirmwareUpdateComplete(IFirmwareUpdateHandler handler, BaseFirmwareUpdateableEntity device)
        {
            // Counters and queue change under the queue lock. The restart runs afterwards on the
            // thread pool, so queued devices that have not started can take the freed slot.
            lock (m_updateQueue)
            {
                if (device.Model.IsScpUpload)
                    m_currentScpUploads--;
                else
                    m_currentUploads--;

                // Waiting models are finalized only when the last of them ends; other models are
                // finalized at once.
                if (device.Model.WaitOthersUploadsToFinalizeFw)
                {
                    m_waitOthersCount--;

                    if (m_waitOthersCount <= 0)
                        onUploadsFinished();
                }
                else
                    onUploadFinished(handler, device);
            }

            Task.Run(startFirmwareUpdates);
        }
        
        //LOCKED
        private void onUploadFinished(IFirmwareUpdateHandler handler, BaseFirmwareUpdateableEntity device)
        {
           
           // Runs synchronously while the caller holds the queue lock; the handler is removed only
           // after finalization.
           finalizeUpload(handler, device);
            

            m_updateQueue.Remove(handler);

            notifyIfAllUploadEnded();
        }

        //LOCKED
        private void onUploadsFinished()
        {
            // Handlers are gathered first and removed after the loop, because removing entries
            // from the dictionary while enumerating it would throw.
            var temp = new List<IFirmwareUpdateHandler>();
            foreach (var pair in m_updateQueue.Where(x => x.Value.Model.WaitOthersUploadsToFinalizeFw))
            {
                temp.Add(pair.Key);
                var handler = pair.Key;
                var entity = pair.Value;

                // Each finalization runs on its own task, so the reboot commands go out in
                // parallel. It works only from the captured handler and entity, so removing the
                // entries below does not affect it.
                Task.Factory.StartNew(() => { finalizeUpload(handler, entity); });
               
            }

            foreach (IFirmwareUpdateHandler handler in temp)
            {
                m_updateQueue.Remove(handler);
            }

            temp.Clear();

            notifyIfAllUploadEnded();
        }

        //LOCKED
        private void startFirmwareUpdates()
        {
            // Where is evaluated lazily, so counters raised in the loop body affect later entries.
            // For example, with 49 non-SCP uploads running, the first eligible entry makes 50 and
            // later non-SCP entries are skipped until a slot frees.
            lock (m_updateQueue)
            {
                LogManager.WriteInformation("Starting update of the {0} queued devices if needed", m_updateQueue.Count);
                foreach (var pair in m_updateQueue.Where(elem => !elem.Value.IsUpdateInProgress && (elem.Value.Model.IsScpUpload ? m_currentScpUploads < MAX_SCP_UPLOADS : m_currentUploads < MAX_UPLOADS)))
                {
                    IFirmwareUpdateHandler handler = pair.Key;
                    BaseFirmwareUpdateableEntity device = pair.Value;
                    IFirmwareUpdatableModel model = device.Model;
                    DownloadableFwInfo info = FirmwareDownloadManager.Istance.GetFirmwareInfo(model.FirmwareModelIdentifier);
                    // Entries without firmware info or a decrypted file are skipped but stay
                    // queued and are retried on the next pass.
                    if (info == null)
                    {
                        LogManager.WriteWarning("No firmware found for {0} - {1}", model.FirmwareModelIdentifier,
                            device.Entity.UniqueId);
                        continue; 
                    }

                    if (string.IsNullOrEmpty(info.DecryptedFilePathLocal) || !File.Exists(info.DecryptedFilePathLocal))
                    {
                        LogManager.WriteWarning("Decrypted firmware missing for {0} - {1}", model.FirmwareModelIdentifier,
                            device.Entity.UniqueId);
                        continue; 
                    }

                    // Events are attached before the thread starts, so an early Completed or Error
                    // is not missed.
                    attachHandlerEvents(handler);

                    if (model.IsScpUpload)
                        m_currentScpUploads++;
                    else
                        m_currentUploads++;

                    // Marking the entity in progress keeps later passes from starting it again.
                    device.IsUpdateInProgress = true;
                    device.IsInError = false;

                    // Values copied into locals for the thread lambda.
                    RemoteEntity remoteEntity = device.Entity;
                    string firmwarePath = info.DecryptedFilePathLocal;

                    // Each upload runs on its own named thread. An exception from Start is routed
                    // through handler_Error, so the slot is released just as for a reported error.
                    Thread t = new Thread(() =>
                    {
                        try
                        {
                            LogManager.WriteInformation("Firmware update started for {0}", remoteEntity.UniqueId);
                            handler.Start(firmwarePath);
                        }
                        catch (Exception e)
                        {
                            LogManager.WriteError($"Exception during fw upload: {e}");
                            handler_Error(handler,
                                new FirmwareUpdatingErrorEventArgs(remoteEntity.CommunicationAddress.ToString(), e));
                        }
                    });
                    t.Name = $"{remoteEntity} firmware update";
                    t.Start();
                }
            }
        }

        /// <summary>
        /// An entity waiting for installation is marked as rebooted and no longer updating, its
        /// status is checked and shown, and true is returned. Otherwise the result is true only
        /// when no queued entity has that id.
        /// </summary>
        public bool ForceUpdateStop(string uniqueId)
        {
            BaseFirmwareUpdateableEntity entityToStop =
                m_devicesWaitingForInstallation.FirstOrDefault(x => x.Entity.UniqueId == uniqueId);

            if (entityToStop != null)
            {
                entityToStop.IsRebooting = false;
                entityToStop.IsRebootComplete = true;
                entityToStop.IsUpdateInProgress = false;
                entityToStop.CheckIfFirmwareIsUpdatedAndShowStatus(true);
                return true;
            }

            lock (m_updateQueue)
                 entityToStop = m_updateQueue.Values.FirstOrDefault(x => x.Entity.UniqueId == uniqueId);

            return entityToStop == null;
        }

        /// <summary>
        /// Updates the devices with the newly downloaded Firmwares, if the download process is still up all the
        /// firmware will be updated after the download process finishes
        /// </summary>
        public void UpdateFirmwares(IEnumerable<BaseFirmwareUpdateableEntity> entities)
        {
            LogManager.WriteInformation("Firmware update requested");
            // Materialized once, so the input is enumerated a single time.
            List<BaseFirmwareUpdateableEntity> chosenDevices = entities.ToList();
            LogManager.WriteInformation("{0} devices selected for the update", chosenDevices.Count);

            if (chosenDevices.Count == 0)
                return;

            // Check-and-set under the lock, so a concurrent second request returns without queuing
            // anything.
            lock (m_updateLocker)
            {
                if (IsUpdatesRunning)
                {
                    LogManager.WriteWarning("Firmware update aborted because another one is in progress");
                    return;
                }

                IsUpdatesRunning = true;
            }
            lock (m_updateQueue)
            {
                // Drops nulls, entities already updating and entities not connected.
                List<BaseFirmwareUpdateableEntity> connectedDevices =
                    chosenDevices
                        .Where(x => x != null && !x.IsUpdateInProgress && x.Entity?.IsConnected == true)
                        .ToList();
                LogManager.WriteInformation("{0} of {1} devices are ready for the update", connectedDevices.Count, chosenDevices.Count);
                foreach (BaseFirmwareUpdateableEntity entity in connectedDevices)
                {
                    IFirmwareUpdatableModel model = entity.Model;
                    DownloadableFwInfo info = FirmwareDownloadManager.Istance.GetFirmwareInfo(model.FirmwareModelIdentifier);
                    if (info == null)
                    {
                        LogManager.WriteWarning(
                            "No firmware found for {0} - {1}", model.FirmwareModelIdentifier, entity.Entity.UniqueId);
                        continue;
                    }
                    // Decrypts on demand and stores the path on the shared info, so
                    // startFirmwareUpdates finds the file later.
                    if (string.IsNullOrEmpty(info.DecryptedFilePathLocal) || !File.Exists(info.DecryptedFilePathLocal))
                    {
                        string fwDecryptPath = FirmwareDownloadManager.Istance.DecryptFirmware(model.FirmwareModelIdentifier,
                            model.FirmwareUpdateType, model.IsFirmwareFileEncrypt);
                        if (string.IsNullOrEmpty(fwDecryptPath))
                        {
                            LogManager.WriteWarning(
                                "Firmware decryption failed for {0} - {1}", model.FirmwareModelIdentifier, entity.Entity.UniqueId);
                            continue;
                        }

                        info.DecryptedFilePathLocal = fwDecryptPath;
                    }
                   
                    if (model.WaitOthersUploadsToFinalizeFw)
                        m_waitOthersCount++;

                    // Counts each queued device once; device_InstallationCompleted balances it.
                    m_totalUpdatingCount++;
                    entity.OnFirmwareUpdateQueued();
                    // One handler per entity, used as the queue key.
                    IFirmwareUpdateHandler handler = model.CreateUpdateHandler(entity.Entity);
                    m_updateQueue.Add(handler, entity);
                }

                lock (m_updateLocker)
                {
                    // When every device was skipped, the flag is cleared and no start is
                    // scheduled.
                    if (m_totalUpdatingCount <= 0)
                    {
                        IsUpdatesRunning = false;
                        return;
                    }
                }
            }
            
            // Snapshot of the waiting count taken after queuing is done.
            m_waitForFinalizeCount = m_waitOthersCount;

            // Starting runs on the thread pool, so the caller does not block on launching the
            // uploads.
            Task.Run(startFirmwareUpdates);
        }
    }
}
