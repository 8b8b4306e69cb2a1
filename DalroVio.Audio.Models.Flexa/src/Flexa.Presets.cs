/*
 * Keeps two cached preset lists per amplifier and turns preset requests into device commands. PSPK
 * presets go to m_presetList and FPSPK presets to m_pspkPresetList; each list is refreshed from a
 * synchronous GetPresetListCommand, at most every two minutes unless forced, or from incoming
 * GetPresetListOperation results. The current preset name is resolved by looking up the current
 * preset number in the PSPK cache, on a background task. Import, save and lock requests are
 * returned or sent as aggregated command sequences, and a password accepted by a slot unlock is
 * kept in m_presetLockPsw so a later import can lock the slot again. Uploads write the entry's
 * status tree into a CSV snapshot through a temporary entity of the same model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Models.Flexa.Commands;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Events.Interfaces;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Network;
using DalroVio.Entities.Interfaces;

using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Presets.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Entities.AutoTests;
using System.Net.NetworkInformation;
using System.Diagnostics.CodeAnalysis;
using GetPresetListOperation = DalroVio.Audio.Common.Flexa.Operations.GetPresetListOperation;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Windows.Extensions;
using ISupportDampingControl = DalroVio.Audio.Models.Flexa.Interfaces.ISupportDampingControl;


namespace DalroVio.Audio.Models.Flexa
{
    public abstract partial class Flexa : SynchronizableEntity
    {
        /// <summary>
        /// Version of the FPSPK list, set from GetPresetListOperation.Version whenever a non-PSPK
        /// list arrives; property change is raised only when the value actually differs.
        /// </summary>
        public int CurrentFpspkPresetListVersion
        {
            get { return m_currentFpspkPresetListVersion; }
            set
            {
                if (m_currentFpspkPresetListVersion == value)
                    return;

                m_currentFpspkPresetListVersion = value;
                OnPropertyChanged(nameof(CurrentFpspkPresetListVersion));
            }
        }

        /// <summary>
        /// Builds a new array from the model's device family slots on every read, so callers can
        /// reorder or resize the result without touching the family's collection.
        /// </summary>
        public virtual IMemorySlot[] MemorySlots
        {
            get
            {
                var tmp = new List<IMemorySlot>();
                tmp.AddRange(Model.DeviceFamily.MemorySlots);

                return tmp.ToArray();
            }
        }

        /// <summary>
        /// Reacts only to RemoteState changes of the current preset number, so the displayed name
        /// follows the preset the device reports.
        /// </summary>
        private void CurrentPresetNumber_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<int>.RemoteState))
                UpdateCurrentPresetNameAsync();
        }

        /// <summary>
        /// Same trigger as the preset number handler: a change in the modified flag's RemoteState
        /// re-resolves the preset name in the background.
        /// </summary>
        private void PresetModified_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<int>.RemoteState))
                UpdateCurrentPresetNameAsync();
        }

        /// <summary>
        /// Marks the operation handled and successful before routing it, so the list result is
        /// always accepted regardless of its contents.
        /// </summary>
        private void getPresetListOperationHandler(GetPresetListOperation operation)
        {
            operation.Result.Handled = true;
            operation.Result.Result = true;

            var presetsKind = operation.PresetKind;

            // An empty result takes its kind from the originating GetPresetListCommand instead of
            // the operation's own PresetKind.
            if (!operation.Presets.Any() && operation.Command is GetPresetListCommand cmd)
            {
                presetsKind = cmd.PresetsKind;
            }

            // Only PSPK lists raise OnPresetListUpdated; every other kind replaces
            // m_pspkPresetList and records the list version.
            if (presetsKind == PresetKindEnum.PSPK)
            {
                updatePresetList(operation.Presets);
                notifyPresetListUpdated(operation.Presets);
            }
            else
            {
                updatePspkPresetList(operation.Presets);
                CurrentFpspkPresetListVersion = operation.Version;
            }
        }

        /// <summary>
        /// Handler for PresetUpload: a null entry is rejected, and an entry without a status tree
        /// is accepted without sending anything.
        /// </summary>
        private Operation[] handleUploadPresetCommand(Command command)
        {
            var cmd = (PresetUpload)command;
            var presetEntry = cmd.PresetEntry;

            if (presetEntry == null)
            {
                return GetUploadResultOperations(false, command, "No entry defined");
            }

            if (presetEntry.Status == null)
            {
                return GetUploadResultOperations(true, command);
            }
            // The snapshot is named after the entry id, for example id 5 gives 5.csv inside a
            // fresh temporary folder.
            var uniqueTempPath = TempManager.GetUniqueTempFolder();
            var filename = presetEntry.Id + ".csv";
            var fullFilePath = System.IO.Path.Combine(uniqueTempPath, $"{filename}");

            // A throwaway entity of the same model receives a shallow clone of the entry's status
            // tree, so the live amplifier's state is not replaced while the snapshot is built; it
            // is disposed when the block exits.
            using (var tmpAmplifier = (Flexa)Model.CreateEntity(Guid.NewGuid()))
            {
                tmpAmplifier.SetStatusTree(presetEntry.Status.ShallowClone(), false, true, StatusOperation.Upload);
                // The temporary entity gets this amplifier's discovery string before the snapshot
                // is created.
                tmpAmplifier.DiscoveryString = DiscoveryString;

                if (!SnapshotHelper.CreateSnapshot(tmpAmplifier, fullFilePath, presetEntry.Name, false))
                {
                    return GetUploadResultOperations(false, command, "Error while creating snapshot");
                }

                // Exceptions from the upload are logged and reported as a reject; exceptions from
                // CreateSnapshot are not caught here.
                try
                {
                    if (!SnapshotHelper.UploadSnapshot(this, fullFilePath, filename))
                    {
                        return GetUploadResultOperations(false, command, "Failed to upload snapshot to device");
                    }
                }
                catch (Exception e)
                {
                    LogManager.WriteError("exception:" + Environment.NewLine + e.Message);
                    return GetUploadResultOperations(false, command, "Error while uploading snapshot to device");
                }

                Directory.TryDelete(uniqueTempPath, true);
                
                return GetUploadResultOperations(true, command);
            }
        }

        /// <summary>
        /// The null-conditional call lets the list be refreshed when nobody subscribes to
        /// OnPresetListUpdated.
        /// </summary>
        private void notifyPresetListUpdated(IList<IPresetInfo> presets)
        {
            OnPresetListUpdated?.Invoke(presets);
        }

        /// <summary>
        /// Flags the amplifier block as loading a preset and invalidates filters; both PresetLoad
        /// and LoadPspk call this before sending the load command.
        /// </summary>
        private void readSnapshot()
        {
            m_amplifierBlock.IsPresetLoading = true;
            invalidateFilters();
        }

        /// <summary>
        /// Resolves the name of the current preset: it refreshes the PSPK list (subject to the
        /// two-minute throttle), then sets the name component to the matching entry's name or to
        /// its default. Example: number 3 with an entry { Id 3, Name "Live" } yields "Live"; number
        /// 9 with no entry yields the default.
        /// </summary>
        private void setCurrentPresetName()
        {
            if (!IsLinkActive)
            {
                return;
            }

            tryUpdatePresetList();

            var presetNameComponent = CurrentPresetName;

            if (presetNameComponent == null)
            {
                return;
            }

            var presetNumberComponent = CurrentPresetNumber;

            if (presetNumberComponent == null)
            {
                presetNameComponent.UpdateRemoteState(presetNameComponent.StateDetails.Default);
                return;
            }

            var info = m_presetList.FirstOrDefault(x => x.Id == presetNumberComponent.RemoteState);

            if (info == null)
            {
                presetNameComponent.UpdateRemoteState(presetNameComponent.StateDetails.Default);
                return;
            }

            presetNameComponent.UpdateRemoteState(info.Name);
        }

        /// <summary>
        /// Unless forced, skips the device call if the PSPK list was refreshed under two minutes
        /// ago. Example: last update at 10:00, a call at 10:01:30 gives 1.5 minutes and returns
        /// early.
        /// </summary>
        private void tryUpdatePresetList(bool forced = false)
        {
            if (!this.IsLinkActive)
            {
                return;
            }

            if (!forced)
            {
                var now = DateTime.Now;
                var delta = now - m_lastListUpdateTime;

                if (delta.TotalMinutes < 2)
                    return;
            }

            // Blocks the calling thread until the device answers; any result that is not a
            // GetPresetListOperation leaves the cache and its timestamp unchanged, so the next
            // call tries again.
            this.InvokeCommandSynchronous(new GetPresetListCommand(MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK), out Operation operation);
            var getPresetListOperation = operation as GetPresetListOperation;

            if (getPresetListOperation == null)
                return;

            updatePresetList(getPresetListOperation.Presets);
        }

        /// <summary>
        /// FPSPK counterpart of tryUpdatePresetList with its own timestamp; it has no link check,
        /// so PspkPresetList checks the link before forcing it.
        /// </summary>
        private void tryUpdatePspkPresetList(bool forced = false)
        {
            if (!forced)
            {
                var now = DateTime.Now;
                var delta = now - m_pspkListLastListUpdateTime;

                if (delta.TotalMinutes < 2)
                    return;
            }

            this.InvokeCommandSynchronous(new GetPresetListCommand(MemoryTypeEnum.UserMemory, PresetKindEnum.FPSPK), out Operation operation);
            var getPresetListOperation = operation as GetPresetListOperation;

            if (getPresetListOperation == null)
                return;

            updatePspkPresetList(getPresetListOperation.Presets);
        }

        /// <summary>
        /// Replaces the PSPK cache contents while holding its write lock; an empty input leaves the
        /// list empty, and the timestamp that drives the throttle is set after the lock is
        /// released.
        /// </summary>
        private void updatePresetList(List<IPresetInfo> presets)
        {
            using (var token = m_presetList.Lock.CreateWriteToken())
            {
                token.Acquire();

                m_presetList.Clear();
                if (presets.Count > 0)
                    m_presetList.AddRange(presets);
            }

            m_lastListUpdateTime = DateTime.Now;
        }

        /// <summary>
        /// Same replacement for the FPSPK cache and its separate timestamp.
        /// </summary>
        private void updatePspkPresetList(List<IPresetInfo> presets)
        {
            using (var token = m_pspkPresetList.Lock.CreateWriteToken())
            {
                token.Acquire();

                m_pspkPresetList.Clear();
                if (presets.Count > 0)
                    m_pspkPresetList.AddRange(presets);
            }

            m_pspkListLastListUpdateTime = DateTime.Now;
        }

        internal Command GetStoreCommand(uint moduleId, byte presetId, String presetName)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Wraps the outcome as ReportAccept or ReportReject with the message. The command is
        /// marked CommandResult = true in both cases, and it must implement IHaveCallbackCommand,
        /// otherwise the cast throws.
        /// </summary>
        protected Operation[] GetUploadResultOperations(bool result, Command command, string message = "")
        {
            Operation opResult = null;

            if (result)
                opResult = new ReportAccept();
            else
                opResult = new ReportReject(message);

            ((IHaveCallbackCommand)command).CommandResult = true;
            return new[] { opResult };
        }

        /// <summary>
        /// Loads an FPSPK preset and marks the amplifier busy while it plays; presetNumber is cast
        /// to byte, so it is expected to be in 0–255.
        /// </summary>
        public void LoadPspk(int presetNumber)
        {
            readSnapshot();

            var model = Model;

            var cmd = new LoadPresetAndReadValues(MemoryTypeEnum.UserMemory,
                (byte)presetNumber,
                GetInitializationCommand(),
                model.PresetPlayCommandTimeout, PresetKindEnum.FPSPK);
            cmd.SetsBusyState = true;

            this.InvokeCommand(cmd);
        }

        /// <summary>
        /// memoryType is ignored; when the link is up it forces an FPSPK refresh, then returns a
        /// copy of the cache.
        /// </summary>
        public List<IPresetInfo> PspkPresetList(MemoryTypeEnum memoryType)
        {
            if (IsLinkActive && IsLinked)
            {
                tryUpdatePspkPresetList(true);
            }

            return m_pspkPresetList.ToList();
        }

        /// <summary>
        /// Runs setCurrentPresetName on a task keyed by RecursiveInvokeContextKey and returns at
        /// once without waiting for the name.
        /// </summary>
        public void UpdateCurrentPresetNameAsync()
        {
            Task.Factory.StartNewRecursive(setCurrentPresetName, RecursiveInvokeContextKey);
        }

        
        public bool CanPresetDelete()
        {
            return true;
        }

        public bool CanPresetExport()
        {
            return false;
        }

        public bool CanPresetList()
        {
            return true;
        }

        public bool CheckLockingPassword(string password)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends the unlock synchronously; only a ReportAccept counts as unlocked, and the accepted
        /// password is kept so GetPresetImportCommand can lock the slot again.
        /// </summary>
        public bool CheckSlotLockingPassword(string password, PresetEntry entry)
        {
            this.InvokeCommandSynchronous(new PresetUnlockCommand(entry.Id, password, MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK), out Operation operation);

            var unlocked = operation is ReportAccept;

            if (unlocked)
            {
                m_presetLockPsw = password;
            }

            return unlocked;
        }


        /// <summary>
        /// Import sequence: delete the slot, upload the entry through handleUploadPresetCommand,
        /// then lock it again if a password was remembered.
        /// </summary>
        public BaseAggregatedCommand GetPresetImportCommand(PresetEntry entry)
        {
            var cmds = new List<Command>
            {
                // first delete old data
                new PresetDeleteCommand(entry.Id, MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK),
                new PresetUpload(handleUploadPresetCommand, entry)
            };

            if (!string.IsNullOrWhiteSpace(m_presetLockPsw))
            {
                cmds.Add(new PresetLockCommand(entry.Id, m_presetLockPsw, MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK));

                // Clearing the password and the lock flag makes the re-lock apply to this one
                // import only.
                m_presetLockPsw = "";
                m_needPresetLock = false;
            }

            return new AggregatedCommand(cmds.ToArray());
        }

        /// <summary>
        /// memoryType is ignored; the request always targets user-memory PSPK presets.
        /// </summary>
        public BaseAggregatedCommand GetPresetListLoadCommand(MemoryTypeEnum memoryType)
        {
            // users memory, PSPK files
            return new AggregatedCommand(new Command[] { new GetPresetListCommand(MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK) });
        }

        /// <summary>
        /// Two-step lock for editable entries: the first call sets m_needPresetLock and returns
        /// only a heartbeat, and the next call returns the actual lock. A non-editable entry is
        /// unlocked with its own slot password and also sets the flag. The flag is cleared only by
        /// GetPresetImportCommand when it adds a lock.
        /// </summary>
        public BaseAggregatedCommand GetPresetLockCommand(string password, PresetEntry entry)
        {
            if (entry.IsEditable)
            {
                if (m_needPresetLock)
                {
                    return new AggregatedCommand(new[] { new PresetLockCommand(entry.Id, password, MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK) });
                }

                m_needPresetLock = true;
                return new AggregatedCommand(new[] { new HeartbeatCommand() });
            }

            m_needPresetLock = true;
            return new AggregatedCommand(new[] { new PresetUnlockCommand(entry.Id, entry.SlotUnLockingPassword, MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK) });

        }

        public void OnPresetDeleted(PresetEntry preset, bool result)
        {
        }

        public void OnPresetDeleting(PresetEntry preset)
        {
        }

        public void OnPresetDeleting(int presetNumber)
        {
        }

        /// <summary>
        /// Deletes a user-memory PSPK preset asynchronously; the cache is not changed here.
        /// </summary>
        public void PresetDelete(int presetNumber)
        {
            this.InvokeCommand(new PresetDeleteCommand(presetNumber, MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK));
        }

        public void PresetDeleteResponseHandle()
        {
            throw new NotSupportedException();
        }

        public void PresetExport(PresetEntry preset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// memoryType is ignored; when the link is up it forces a PSPK refresh that bypasses the
        /// two-minute throttle.
        /// </summary>
        public void PresetList(MemoryTypeEnum memoryType)
        {
            if (IsLinkActive && IsLinked)
            {
                tryUpdatePresetList(true);
            }
        }

        public SimpleObservableCollection<PresetEntry> PresetListResponseHandle(Operation operation)
        {
            throw new NotSupportedException();
        }

        public void PresetLoadResponseHandle()
        {
            throw new NotSupportedException();
        }

        public void PresetSaveResponseHandle()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both shorter overloads pass -1 for the missing ids and end in the three-argument form,
        /// which always returns true.
        /// </summary>
        public bool CanPresetImport()
        {
            return CanPresetImport(0, -1);
        }

        public bool CanPresetImport(int moduleId)
        {
            return CanPresetImport(moduleId, -1);
        }

        public bool CanPresetImport(int moduleId, int presetId)
        {
            return true;
        }

        public void PresetImport(PresetEntry preset)
        {
            throw new NotSupportedException();
        }

        public void PresetImport(PresetEntry preset, string presetUnlockingPassword)
        {
            throw new NotSupportedException();
        }

        public bool CanPresetLoad(int presetNumber)
        {
            return IsLinkActive;
        }

        /// <summary>
        /// Groups are relinked and the name is refreshed whether or not the load succeeded.
        /// </summary>
        public void OnPresetLoaded(PresetEntry preset, bool result)
        {
            this.RelinkGroups();

            UpdateCurrentPresetNameAsync();
        }

        public void OnPresetLoading(PresetEntry preset)
        {
            OnPresetLoading(preset.Id);
        }
        /// <summary>
        /// The preset number is not used; only the general description is cleared before a load.
        /// </summary>
        public void OnPresetLoading(int presetNumber)
        {
            clearGeneralDescription();
        }

        /// <summary>
        /// Unlike LoadPspk, this passes no preset kind and does not set SetsBusyState; the same
        /// 0–255 range applies to presetNumber.
        /// </summary>
        public void PresetLoad(int presetNumber)
        {
            readSnapshot();

            var model = Model;
            this.InvokeCommand(new LoadPresetAndReadValues(MemoryTypeEnum.UserMemory, (byte)presetNumber, GetInitializationCommand(), model.PresetPlayCommandTimeout));
        }

        public void PresetLoad(PresetEntry preset)
        {
            PresetLoad(preset.Id);
        }

        public bool CanPresetLock()
        {
            return true;
        }

        /// <summary>
        /// moduleId is ignored, and a preset that is not in the cached PSPK list counts as
        /// unlocked.
        /// </summary>
        public bool PresetIsLocked(int moduleId, int presetId)
        {
            var info = m_presetList.FirstOrDefault(x => x.Id == presetId);

            return info?.IsLocked ?? false;
        }

        public bool CanPresetSave(int presetNumber, int moduleId)
        {
            return IsLinkActive;
        }

        public void OnPresetSaved(PresetEntry preset, bool result)
        {
            UpdateCurrentPresetNameAsync();
        }

        public void OnPresetSaving(PresetEntry preset)
        {
        }

        public void OnPresetSaving(int presetNumber)
        {
        }

        /// <summary>
        /// Saves under the current preset name if the component exists, otherwise under a generated
        /// name, for example number 7 gives "Preset 7".
        /// </summary>
        public void PresetSave(int presetNumber)
        {
            var entry = new PresetEntry(MemoryTypeEnum.UserMemory, (byte)presetNumber, string.Empty)
            {
                Name = CurrentPresetName != null ? CurrentPresetName.RemoteState : $"Preset {presetNumber}",
            };

            PresetSave(entry);
        }

        /// <summary>
        /// Puts the deletion of the slot and the storing of the current settings under the entry's
        /// name into one ConditionalAggregatedCommand, sent asynchronously.
        /// </summary>
        public void PresetSave(PresetEntry preset)
        {
            var delCmd = new PresetDeleteCommand(preset.Id, MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK);
            var storeCmd = new PresetStoreCommand(preset.Id, preset.Name, MemoryTypeEnum.UserMemory, PresetKindEnum.PSPK);

            var cmd = new ConditionalAggregatedCommand(delCmd, null, null, storeCmd);

            this.InvokeCommand(cmd);
        }

        public int GpiCount => m_gpis.Count;

        public IEnumerable<GpiComponentWrapper> GpiWrappers => m_gpis;

        /// <summary>
        /// Keeps only the source-selector lines of the input source, in a new list on every read;
        /// InputSourceLinesCount rebuilds that list each time.
        /// </summary>
        public IReadOnlyList<SignalProcessingLine> InputSourceLines
        {
            get
            {
                return InputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>().ToList();
            }
        }

        public int InputSourceLinesCount => InputSourceLines.Count;

        public IReadOnlyList<DampingControlComponentWrapper> MainDampingControls => new System.Collections.ObjectModel.ReadOnlyCollection<DampingControlComponentWrapper>(m_mainDampingControls);
        /// <summary>
        /// Zero when the model does not support damping control; otherwise the way count, which is
        /// not taken from m_mainDampingControls.
        /// </summary>
        public int MainDampingControlsCount
        {
            get
            {
                if (!(Model is ISupportDampingControl))
                {
                    return 0;
                }

                return WayCount;
            }
        }
    }
}
