/*
 * Implements a rack-mounted amplifier that manages speaker presets stored on the device and the
 * SpeakerMate units attached to its output ways. Preset methods read and update a cached list of
 * on-board presets, guarded by a lock and refreshed at most every two minutes unless forced, and
 * turn requests into aggregated commands. SpeakerMate discovery, initialization and firmware
 * broadcast all go through one busy flag, so only one of them runs at a time. All three use one
 * HTTP client, cached until the link state changes, and a cancellation source that disposal
 * cancels. Speakerable container wrappers are rebuilt from the input processing lines whenever
 * components initialize or speakers change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.Flexa.Commands;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Presets;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Restrictions;
using DalroVio.Extensions;
using DalroVio.FirmwareUpdate;
using DalroVio.IO;
using DalroVio.Network;
using DalroVio.SpeakerPreset;
using DalroVio.Utilities;
using DalroVio.WebSDK.SpeakerMate;
using DalroVio.WebSDK.SpeakerMate.Enums;
using DalroVio.WebSDK.SpeakerMate.Responses;
using DalroVio.Audio.Common.Wrappers;
using SpeakerPresetLibraryItem = DalroVio.Audio.Common.SpeakerPresetLibraryItem;
using SpeakerV2Reader = DalroVio.Audio.Entities.Status.SpeakerV2Reader;
using SpeakerPresetResponseItem = DalroVio.Audio.Common.SpeakerPresetResponseItem;
using Commands_DeleteSpeakerPresetCommand = DalroVio.Audio.Common.Flexa.Commands.DeleteSpeakerPresetCommand;
using Commands_GetSpeakerPresetListCommand = DalroVio.Audio.Common.Flexa.Commands.GetSpeakerPresetListCommand;
using Commands_HeartbeatCommand = DalroVio.Audio.Common.Flexa.Commands.HeartbeatCommand;
using Commands_SetLockSpeakerPresetCommand = DalroVio.Audio.Common.Flexa.Commands.SetLockSpeakerPresetCommand;
using Operations_GetSpeakerPresetListOperation = DalroVio.Audio.Common.Flexa.Operations.GetSpeakerPresetListOperation;
using DalroVio.Audio.Windows.Status;
using Path = System.IO.Path;

namespace DalroVio.Audio.Models.Flexa
{
    public class FlexaRackAmplifier : Flexa, IRackableEntity, ISpeakerableEntity, ICanSupportSpeakerMate, IProvideWsSpeakerableContainers, ISupportWsPreset, ISpeakerPresetManageable, IInstSysDeployableDevice
    {
        /// <summary>
        /// Wraps the live wrapper list in a new read-only view on each read; it does not copy the
        /// list, so later rebuilds show through an existing view.
        /// </summary>
        public IReadOnlyList<SpeakerableContainerComponentWrapper> SpeakerableContainerComponents => new System.Collections.ObjectModel.ReadOnlyCollection<SpeakerableContainerComponentWrapper>(m_speakerableContainersWrappers);
        /// <summary>
        /// Tied to WayCount, which is why NotifyWayCountChange raises change notification for this
        /// property.
        /// </summary>
        public int SpeakerableContainerComponentsCount => WayCount;
        public int RackPosition { get; set; }

        private bool m_isRacked;
        /// <summary>
        /// Raises IsRacked change notification only on a real transition, so setting the same value
        /// twice notifies once.
        /// </summary>
        public bool IsRacked
        {
            get { return m_isRacked; }
            set
            {
                if (m_isRacked == value)
                {
                    return;
                }

                m_isRacked = value;
                OnPropertyChanged(nameof(IsRacked));
            }
        }

        public DalroVio.Entities.Interfaces.IRack LinkedRack { get; set; }

        #region Win SDK3.7 upgrade - new way to access speakerables wrappers
        /// <summary>
        /// Created lazily on the first wrapper initialization and refilled in place on each
        /// rebuild. Old wrappers are disposed before the new ones are added.
        /// </summary>
        private ThreadSafeList<SpeakerableContainerComponentWrapper> m_speakerableContainersWrappers;
        #endregion

        #region ISpeakerableEntity implementation

        /// <summary>
        /// Exposes each Way as a speakerable, in the order Ways enumerates them.
        /// </summary>
        IEnumerable<Audio.Windows.Speakers.ISpeakerable> ISpeakerableEntity.Speakerables
        {
            get
            {
                foreach (Way channel in Ways)
                {
                    yield return channel;
                }
                yield break;
            }
        }

        #endregion

        #region ISpeakerPresetManageable implementation

        public IReadOnlyList<BaseSelectableComponentWrapper> PresetsComponents => SpeakersLineComponents.AsReadOnly();

        /// <summary>
        /// Also derived from WayCount, so it changes together with
        /// SpeakerableContainerComponentsCount.
        /// </summary>
        public int PresetsComponentsCount => WayCount;

        #endregion

        /// <summary>
        /// Takes the input and output channel counts from the model and passes them to the full
        /// constructor.
        /// </summary>
        public FlexaRackAmplifier(FlexaBasedModel model, Guid? id)
            : this(model, id, model.NumberOfInputChannels, model.NumberOfOutputChannels)
        {
        }
        /// <summary>
        /// Cache of the device's on-board presets. It also serves as the lock object for itself and
        /// for m_LastSpUpdateTime.
        /// </summary>
        private readonly List<SpeakerPresetResponseItem> m_SpeakerPresetList = new List<SpeakerPresetResponseItem>();
        /// <summary>
        /// Starts two minutes in the past, so the very first non-forced refresh already falls
        /// outside the two-minute window and queries the device.
        /// </summary>
        private DateTime m_LastSpUpdateTime = DateTime.Now.AddMinutes(-2);
        /// <summary>
        /// Shared busy flag for every SpeakerMate operation. Its lock is exposed through
        /// AreSpeakerMatesBusyLock so callers can check and set it under one write token.
        /// </summary>
        private readonly ThreadSafe<bool> m_areSpeakerMatesBusy = new ThreadSafe<bool>(false);
        /// <summary>
        /// Cancelled in DisposeComponents. Its token is linked into every SpeakerMate operation and
        /// into the delayed retries, so disposal stops all of them.
        /// </summary>
        private readonly CancellationTokenSource m_disposeCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Created on first use by GetSpeakerMateClient and dropped in OnLinkStateChanged, so the
        /// next call builds a client with the current addresses.
        /// </summary>
        private SpeakerMateApiClient m_speakerMateApiClient;

        public FlexaRackAmplifier(FlexaBasedModel model, Guid? id, int inputChannels, int outputChannels)
            : base(model, id, inputChannels, outputChannels)
        {
        }

        /// <summary>
        /// Returns the key used to match a preset against the device list. For a library item it is
        /// the file name without extension, so a path ending in "Main12.spk3" gives "Main12". For a
        /// response item it is IndexName, and any other type gives an empty string, which callers
        /// treat as no match.
        /// </summary>
        private string getSpeakerPresetIndexName(DalroVio.Audio.Common.SpeakerPreset speakerPreset)
        {
            string name = "";
            if (speakerPreset is SpeakerPresetLibraryItem library)
            {
                name = Path.GetFileNameWithoutExtension(library.Path);
            }
            else if (speakerPreset is DalroVio.Audio.Common.SpeakerPresetResponseItem response)
            {
                name = response.IndexName;
            }

            return name;
        }
        /// <summary>
        /// Runs as the handler of a SpeakerPresetUpload command. It normalizes the preset file to
        /// spk2 entries, stamps PresetType and writes a temporary spk2 file, then uploads it over
        /// HTTP. Every exit, including exceptions, reports through GetUploadResultOperations, with
        /// success true only when the upload call returns true.
        /// </summary>
        private Operation[] handleUploadSpeakerPresetCommand(DalroVio.Entities.Command command)
        {
            Commands.SpeakerPresetUpload uploadCommand = (Commands.SpeakerPresetUpload)command;
            SpeakerPresetLibraryItem speakerPreset = uploadCommand.Preset;

            if (speakerPreset == null)
            {
                return GetUploadResultOperations(false, command, "No preset defined");
            }

            string path = speakerPreset.Path;
            if (string.IsNullOrWhiteSpace(path))
            {
                return GetUploadResultOperations(false, command, "No path for the speaker preset");
            }

            try
            {
                Dictionary<string, string> values;
                // An spk3 file is first unpacked to an spk2 file; the out argument replaces path
                // with the extracted file, which later steps read and name.
                if (path.EndsWith(".spk3"))
                {
                    if (!SpeakerV3Helper.ExtractSpk2(path, out path))
                    {
                        return GetUploadResultOperations(false, command, "Impossible to extract spk2 from spk3");
                    }

                    values = SpeakerV2Reader.ReadEntries(path);
                    if (values == null)
                    {
                        return GetUploadResultOperations(false, command, "Unable to parse extracted spk2 file");
                    }

                    // Copies the value of each harmonics enable entry to a second key name for the
                    // same block, so both names carry the same value after extraction. This only
                    // happens on the spk3 path.
                    if (values.TryGetValue("speaker.0.harmonics.subharmonicgen.enable", out string v))
                    {
                        values["speaker.0.harmonics.subharmonicgen.subharmonicgenenable"] = v;
                    }

                    if (values.TryGetValue("speaker.0.harmonics.harmonicgen.enable", out v))
                    {
                        values["speaker.0.harmonics.harmonicgen.subharmonicgenenable"] = v;
                    }
                }
                else
                {
                    values = SpeakerV2Reader.ReadEntries(path);
                    if (values == null)
                    {
                        return GetUploadResultOperations(false, command, "Unable to parse spk2 file");
                    }
                }

                // PresetType comes from the library item's data, not from the file. A missing key
                // throws, which the catch below turns into the generic upload error.
                values["PresetType"] = speakerPreset.Data["PresetType"];
                var fileName = Path.GetFileName(path);
                // The rewritten file keeps its original name inside a fresh temp folder. Only when
                // GetFileName returns null does it fall back to a unique temp name with ".spk2"
                // appended.
                path = fileName == null
                    ? TempManager.GetUniqueTempFileName(".tmp") + ".spk2"
                    : Path.Combine(TempManager.GetUniqueTempFolder(), fileName);
                // The writer is disposed before the upload so the file is complete on disk when
                // HttpHelper reads it.
                using (SpeakerV2Writer writer = new SpeakerV2Writer(path))
                {
                    writer.WriteEntries(values);
                }

                if (!HttpHelper.UploadSpeakerPreset(this, path, ""))
                {
                    return GetUploadResultOperations(false, command, "Failed to upload speaker preset to device");
                }
            }
            catch (Exception e)
            {
                LogManager.WriteError($"exception:{Environment.NewLine}{e.Message}");

                return GetUploadResultOperations(false, command, "Error while uploading speaker preset to device");
            }

            return GetUploadResultOperations(true, command, "");
        }

        #region Win SDK3.7 upgrade - new way to access speakerables wrappers
        /// <summary>
        /// Rebuilds one wrapper per input processing line through InitFromInputProcessingLine. Each
        /// wrapper's description and selectable items come from the line's speaker ways. Old
        /// wrappers are disposed and cleared before the new ones are added, then
        /// SpeakerableContainerComponents change notification is raised.
        /// </summary>
        private void initializeSpeakerableContainersComponentsWrappers()
        {
            if (m_speakerableContainersWrappers == null)
            {
                m_speakerableContainersWrappers = new ThreadSafeList<SpeakerableContainerComponentWrapper>();
            }

            var wrappers = this.InitFromInputProcessingLine((signalProcessingLine, globalIndex, isVisible, size) =>
            {
                var wrapper = new SpeakerableContainerComponentWrapper(signalProcessingLine.Speaker, globalIndex, isVisible, size);
                wrapper.Description = signalProcessingLine.Speaker.WaysNames;
                wrapper.ItemsToSelect = signalProcessingLine.Speaker.Ways;

                return wrapper;
            });

            m_speakerableContainersWrappers.DisposeAllThenClear();
            m_speakerableContainersWrappers.AddRange(wrappers);

            OnPropertyChanged(nameof(SpeakerableContainerComponents));
        }
        #endregion

        /// <summary>
        /// Refreshes the cached preset list from the device with a synchronous list command for
        /// memory type 0. Unless forced, it returns early when the last refresh was less than two
        /// minutes ago; for example, a refresh 90 seconds ago skips the query and one 3 minutes ago
        /// runs it. Any reply that is not a list operation leaves the cache and its timestamp
        /// unchanged.
        /// </summary>
        private void tryUpdateSpeakerPresetList(bool forced = false)
        {
            lock (m_SpeakerPresetList)
            {
                // Only the timestamp check is under the lock. The command itself runs outside the
                // lock, so readers of the cache are not blocked while the device answers.
                if (m_LastSpUpdateTime.AddMinutes(2) >= DateTime.Now && !forced)
                {
                    return;
                }
            }

            this.InvokeCommandSynchronous(new Commands_GetSpeakerPresetListCommand(0),
                out Operation operation);

            if (!(operation is Operations_GetSpeakerPresetListOperation listOperation))
            {
                return;
            }

            updateSpeakerPresetList(listOperation.Presets);
        }

        /// <summary>
        /// Replaces the whole cache, not merging it, and restarts the two-minute window. It is
        /// called both from the synchronous refresh and from HandleCustomOperations.
        /// </summary>
        private void updateSpeakerPresetList(List<SpeakerPresetResponseItem> presets)
        {
            lock (m_SpeakerPresetList)
            {
                m_SpeakerPresetList.Clear();
                m_SpeakerPresetList.AddRange(presets);

                m_LastSpUpdateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Disposes the wrappers built by initializeSpeakerableContainersComponentsWrappers after
        /// the base wrappers. It assumes that method has run, since the list is created there.
        /// </summary>
        protected override void DisposeComponentsWrappers()
        {
            base.DisposeComponentsWrappers();

            m_speakerableContainersWrappers.DisposeAllThenClear();
        }

        /// <summary>
        /// List operations that reach the device pipeline, for example in reply to
        /// GetSpeakerPresetListCommand below, also refresh the cache and its timestamp. Every other
        /// operation goes to the base handler.
        /// </summary>
        protected override DalroVio.Entities.OperationHandlingResult HandleCustomOperations(Operation o)
        {
            if (o is Operations_GetSpeakerPresetListOperation)
            {
                updateSpeakerPresetList(((Operations_GetSpeakerPresetListOperation)o).Presets);
            }
            else
            {
                return base.HandleCustomOperations(o);
            }

            return o.Result;
        }

        /// <summary>
        /// The base wrappers are set up first, then the speakerable container wrappers are built
        /// from the current processing lines.
        /// </summary>
        protected override void InitializeComponentsWrappers()
        {
            base.InitializeComponentsWrappers();

            #region Win SDK3.7 upgrade - new way to access speakerables wrappers
            initializeSpeakerableContainersComponentsWrappers();
            #endregion
        }

        /// <summary>
        /// Both counts above read WayCount, so both are announced after the base notification.
        /// </summary>
        protected override void NotifyWayCountChange()
        {
            base.NotifyWayCountChange();

            OnPropertyChanged(nameof(SpeakerableContainerComponentsCount));
            OnPropertyChanged("PresetsComponentsCount");
        }

        /// <summary>
        /// A speaker change alters each line's ways and names, so the container wrappers are
        /// rebuilt rather than edited.
        /// </summary>
        protected override void OnSpeakersChanged()
        {
            base.OnSpeakersChanged();

            #region Win SDK3.7 upgrade - new way to access speakerables wrappers
            initializeSpeakerableContainersComponentsWrappers();
            #endregion
        }

        /// <summary>
        /// PresetsComponents reads SpeakersLineComponents, so its change is announced before the
        /// base handling runs.
        /// </summary>
        protected override void OnSpeakersLineComponentsChanged()
        {
            OnPropertyChanged("PresetsComponents");
            base.OnSpeakersLineComponentsChanged();
        }

        protected override void UpdateWrappersDescription(int speakerIndex, string wayNames)
        {
            base.UpdateWrappersDescription(speakerIndex, wayNames);

            #region Win SDK3.7 upgrade - new way to access speakerables wrappers
            // Matches on RealGlobalIndex. When no wrapper carries that index, the description
            // change is ignored.
            var wrapper = m_speakerableContainersWrappers.FirstOrDefault(x => x.RealGlobalIndex == speakerIndex);
            if (wrapper != null)
            {
                wrapper.Description = wayNames;
            }
            #endregion
        }
        /// <summary>
        /// Amplifier variant that can act as a views host. It adds two editable boolean components,
        /// both starting false, and reports itself as an amplifier for redundancy priority.
        /// </summary>
        public class CanBeViewsHost : FlexaRackAmplifier
            , Audio.Common.InstallSys.IViewsHost
        {
            public IEditableComponent<bool> Preferred { get; private set; }

            public IEditableComponent<bool> Excluded { get; private set; }

            public CanBeViewsHost(FlexaBasedModel model, Guid? id)
                : base(model, id)
            {
            }

            public CanBeViewsHost(FlexaBasedModel model, Guid? id, int inputChannels, int outputChannels)
                : base(model, id, inputChannels, outputChannels)
            {
            }

            /// <summary>
            /// Both components are attached to the amplifier block after base initialization, so
            /// m_amplifierBlock already exists.
            /// </summary>
            protected override void InitializeComponents()
            {
                base.InitializeComponents();

                Preferred = new EditableComponent<bool>(m_amplifierBlock, new StateDetails<bool>(false))
                {
                    Name = nameof(Preferred)
                };
                m_amplifierBlock.AddComponent(Preferred);

                Excluded = new EditableComponent<bool>(m_amplifierBlock, new StateDetails<bool>(false))
                {
                    Name = nameof(Excluded)
                };
                m_amplifierBlock.AddComponent(Excluded);
            }

            /// <summary>
            /// Builds a new status object on each call, carrying this device's id and the amplifier
            /// server type.
            /// </summary>
            public RedundancyPriorityStatus GetRedundancyPriorityStatus() => new()
            {
                Id = DeviceId,
                Type = RedundancyServerType.Amplifier
            };
        }

        /// <summary>
        /// True when at least one of three holds: any input processing line carries a zone, any GPI
        /// is assigned, or any Dante output is shared. A null InputProcessing or DanteOuts makes
        /// only that clause false.
        /// </summary>
        public bool ShouldBeDeployed() =>
            (InputProcessing?.ProcessingLines?.OfType<InputProcessingLine>().SelectMany(x => x.Zones).Any() ?? false) ||
            Gpis.Any(x => x.IsAssigned) ||
            DanteOuts?.Any(x => x.IsShared) == true;

        #region ISpeakerPresetManageable implementation
        /// <summary>
        /// Matches the preset against the cached list without refreshing it, ignoring case under
        /// the current culture. If found, it sends the device's own spelling of the name; otherwise
        /// it sends the local name. The lock command goes out with the flag false, whereas
        /// GetSpeakerPresetLockCommand passes true. The password counts as correct only when the
        /// reply is ReportAccept; an empty index name returns false without any device call.
        /// </summary>
        public bool CheckSpeakerPresetLockingPassword(string password, DalroVio.Audio.Common.SpeakerPreset speakerPreset)
        {
            string indexName = getSpeakerPresetIndexName(speakerPreset);

            if (string.IsNullOrWhiteSpace(indexName))
            {
                return false;
            }

            SpeakerPresetResponseItem preset;

            lock (m_SpeakerPresetList)
            {
                preset = m_SpeakerPresetList.FirstOrDefault(x => string.Equals(x.IndexName, indexName, StringComparison.CurrentCultureIgnoreCase));
            }

            this.InvokeCommandSynchronous(new Commands_SetLockSpeakerPresetCommand(preset != null ? preset.IndexName : indexName, password, false),
                out Operation operation);

            return operation is ReportAccept;
        }

        /// <summary>
        /// Always forces a refresh, then returns a copy of the cache taken under the lock, so
        /// callers can enumerate it while the cache is replaced.
        /// </summary>
        public List<SpeakerPresetResponseItem> GetOnBoardSpeakerPresets()
        {
            List<SpeakerPresetResponseItem> speakerPresetsList = new List<SpeakerPresetResponseItem>();

            tryUpdateSpeakerPresetList(true);

            lock (m_SpeakerPresetList)
            {
                speakerPresetsList.AddRange(m_SpeakerPresetList);
            }

            return speakerPresetsList;
        }

        /// <summary>
        /// Uses only the cached list, with no refresh. When the name is empty or unknown it returns
        /// a heartbeat command instead, so callers always get a runnable aggregated command.
        /// </summary>
        public BaseAggregatedCommand GetSpeakerPresetDeleteCommand(SpMemoryTypeEnum memoryType, DalroVio.Audio.Common.SpeakerPreset speakerPreset)
        {
            string indexName = getSpeakerPresetIndexName(speakerPreset);

            if (!string.IsNullOrWhiteSpace(indexName))
            {
                SpeakerPresetResponseItem preset;
                lock (m_SpeakerPresetList)
                {
                    preset = m_SpeakerPresetList.FirstOrDefault(x => string.Equals(x.IndexName, indexName, StringComparison.CurrentCultureIgnoreCase));
                }
                if (preset != null)
                {
                    return new AggregatedCommand(new Commands_DeleteSpeakerPresetCommand((int)memoryType, preset.IndexName));
                }
            }

            return new AggregatedCommand(new Commands_HeartbeatCommand());
        }

        /// <summary>
        /// The upload is wrapped in a command whose handler is handleUploadSpeakerPresetCommand. No
        /// file work happens here; it all runs when the command executes.
        /// </summary>
        public BaseAggregatedCommand GetSpeakerPresetImportCommand(SpeakerPresetLibraryItem speakerPreset)
        {
            return new AggregatedCommand(new List<DalroVio.Entities.Command>
                {
                    new Commands.SpeakerPresetUpload(handleUploadSpeakerPresetCommand, speakerPreset)
                }
                .ToArray());
        }

        /// <summary>
        /// Replies to this command reach HandleCustomOperations, which stores the returned presets
        /// in the cache.
        /// </summary>
        public BaseAggregatedCommand GetSpeakerPresetListCommand(SpMemoryTypeEnum memoryType)
        {
            return new AggregatedCommand(new Commands_GetSpeakerPresetListCommand((int)memoryType));
        }

        /// <summary>
        /// As with delete, an empty name or a preset missing from the cache falls back to a
        /// heartbeat command. A found preset is locked under the device's own spelling of the name.
        /// </summary>
        public BaseAggregatedCommand GetSpeakerPresetLockCommand(string password, SpeakerPresetLibraryItem speakerPreset)
        {
            string indexName = getSpeakerPresetIndexName(speakerPreset);

            if (string.IsNullOrWhiteSpace(indexName))
            {
                return new AggregatedCommand(new Commands_HeartbeatCommand());
            }

            SpeakerPresetResponseItem preset;
            lock (m_SpeakerPresetList)
            {
                preset = m_SpeakerPresetList.FirstOrDefault(x => string.Equals(x.IndexName, indexName, StringComparison.CurrentCultureIgnoreCase));
            }
            if (preset == null)
            {
                return new AggregatedCommand(new Commands_HeartbeatCommand());
            }

            return new AggregatedCommand(new Commands_SetLockSpeakerPresetCommand(preset.IndexName, password, true));
        }

        /// <summary>
        /// Refreshes the cache only if the two-minute window has passed, then reports Locked of the
        /// cached entry. An unknown or unnamed preset counts as unlocked.
        /// </summary>
        public bool SpeakerPresetIsLocked(DalroVio.Audio.Common.SpeakerPreset speakerPreset)
        {
            tryUpdateSpeakerPresetList();

            string indexName = getSpeakerPresetIndexName(speakerPreset);

            if (string.IsNullOrWhiteSpace(indexName))
            {
                return false;
            }

            lock (m_SpeakerPresetList)
            {
                SpeakerPresetResponseItem preset = m_SpeakerPresetList.FirstOrDefault(x => string.Equals(x.IndexName, indexName, StringComparison.CurrentCultureIgnoreCase));

                return preset != null && preset.Locked;
            }
        }
        #endregion

        #region ICanSupportSpeakerMate implementation
        /// <summary>
        /// The setter raises change notification only on a real transition. Callers that must test
        /// and set the flag atomically hold AreSpeakerMatesBusyLock around the check.
        /// </summary>
        public bool AreSpeakerMatesBusy
        {
            get => m_areSpeakerMatesBusy.Value;
            internal set
            {
                if (m_areSpeakerMatesBusy.Value == value) 
                    return;

                m_areSpeakerMatesBusy.Value = value;
                OnPropertyChanged(nameof(AreSpeakerMatesBusy));
            }
        }

        /// <summary>
        /// Requires the model to implement ISupportSpeakerMate. The feature is then allowed when
        /// either no restriction info for "SPEAKER_MATE_RESTRICTION" is found or that info says the
        /// device is not restricted.
        /// </summary>
        public bool SupportsSpeakerMate =>
            Model is ISupportSpeakerMate && 
            (!BlockAvailability.TryGetRestrictionInfos("SPEAKER_MATE_RESTRICTION", this, Model, out bool isRestricted, out _, out _) || !isRestricted);

        internal ReaderWriterLockSlim AreSpeakerMatesBusyLock => m_areSpeakerMatesBusy.Lock;

        /// <summary>
        /// The caller owns the returned source and must dispose it. Its token fires when either the
        /// caller cancels or this amplifier is disposed.
        /// </summary>
        private CancellationTokenSource linkWithDisposeToken(CancellationToken cancellationToken) =>
            CancellationTokenSource.CreateLinkedTokenSource(m_disposeCancellationTokenSource.Token, cancellationToken);
        #endregion

        /// <summary>
        /// Reuses the cached client until OnLinkStateChanged clears it. The carrier voltage is
        /// pushed from the current settings on every call, so a settings change applies to the next
        /// operation even with a cached client.
        /// </summary>
        internal SpeakerMateApiClient GetSpeakerMateClient()
        {
            var client = m_speakerMateApiClient ??= new SpeakerMateApiClient(
                Model.NumberOfOutputChannels,
                $"http://{CommunicationAddress}",
                GetLocalCommunicationAddress());
            client.ConfigureCarrierVoltage(PIoC.Get<DalroVio.Audio.Entities.Interfaces.IProvideSpeakerMateSettings>().SpeakerMateCarrierVoltage);

            return client;
        }

        #region Disposable implementation
        protected override void DisposeComponents()
        {
            // Cancelling before base disposal stops pending retry delays and running SpeakerMate
            // loops while components are still alive.
            m_disposeCancellationTokenSource.Cancel();
            base.DisposeComponents();
        }
        #endregion

        #region DeviceObject overrides
        protected override void OnLinkStateChanged()
        {
            // Clearing the client makes the next GetSpeakerMateClient build one with the current
            // communication addresses.
            m_speakerMateApiClient = null;
            base.OnLinkStateChanged();
        }

        protected override void OnLinkUp()
        {
            // Schedules TryInitializeSpeakerMates through StartNewCollective with 2000 before the
            // base link-up handling runs.
            Task.Factory.StartNewCollective(TryInitializeSpeakerMates, 2000);
            base.OnLinkUp();
        }

        /// <summary>
        /// Restrictions feed SupportsSpeakerMate, so its value is announced again, but only for
        /// models that can support SpeakerMates at all.
        /// </summary>
        protected override void OnRestrictionsLoaded()
        {
            if (Model is ISupportSpeakerMate)
            {
                OnPropertyChanged(nameof(SupportsSpeakerMate));
            }

            base.OnRestrictionsLoaded();
        }
        #endregion

        /// <summary>
        /// Initializes every SpeakerMate that is not yet initialized, ways in parallel and mates
        /// within a way one at a time. It retries itself after 1000 ms while another SpeakerMate
        /// operation holds the busy flag, and after 10000 ms when any mate fails. Cancellation
        /// through disposal ends it with no retry.
        /// </summary>
        public void TryInitializeSpeakerMates()
        {
            Task.Factory.StartNewSingle(async () =>
            {
                // Nothing to do when every mate on every way is already initialized, or when the
                // link is down; in both cases no retry is queued.
                if (Ways.All(
                        x => x.SpeakerMates.All(sm => sm.IsInitialized)))
                    return;

                if (!IsLinkActive)
                    return;

                // The cheap check avoids taking the write lock when busy. The second check under
                // the lock closes the window where another operation sets the flag between the
                // two.
                if (AreSpeakerMatesBusy)
                {
                    enqueueExecution(1000);
                    return;
                }
                using (var token = AreSpeakerMatesBusyLock.CreateWriteToken())
                {
                    token.Acquire();
                    if (AreSpeakerMatesBusy)
                    {
                        enqueueExecution(1000);
                        return;
                    }

                    AreSpeakerMatesBusy = true;
                }

                bool errors = false;
                try
                {
                    // Ways are snapshotted with ToList so a change to the way collection during
                    // the loop does not break enumeration.
                    await Parallel.ForEachAsync(
                        Ways.ToList(),
                        m_disposeCancellationTokenSource.Token,
                        async (way, cancellationToken) =>
                        {
                            // Mates on a way are taken nearest first by Distance. A way stops
                            // early once the device is disposing or the link drops.
                            foreach (var mate in way.SpeakerMates.OrderBy(x => x.Distance))
                            {
                                if (mate.IsInitialized)
                                    continue;

                                if (Disposing || Disposed || !IsLinkActive)
                                    return;

                                if (await mate.Initialize(cancellationToken) == false)
                                {
                                    errors = true;
                                }
                            }
                        });
                }
                catch (OperationCanceledException)
                {
                    // The finally below still clears the busy flag on this early return.
                    return;
                }
                catch (Exception e)
                {
                    e.LogAsError();
                    errors = true;
                }
                finally
                {
                    AreSpeakerMatesBusy = false;
                }

                // Failures from any way, including exceptions, lead to one retry of the whole pass
                // after 10 seconds.
                if (errors)
                {
                    enqueueExecution(10000);
                }
            });
        }

        /// <summary>
        /// Asks the device to scan every channel, builds and initializes a SpeakerMate for each
        /// item found, and reports progress through Started, Identifying, Identified and Ended. It
        /// returns true only if nothing failed and nothing was cancelled; otherwise it returns
        /// false with the mates that did succeed. It takes the same busy flag as initialization and
        /// firmware update, and returns false at once when that flag is already set.
        /// </summary>
        public async Task<(bool success, IList<ISpeakerMate> foundSpeakerMates)> DiscoverySpeakerMates(
            SpeakerMateDiscoveryProgress onProgress, CancellationToken cancellationToken)
        {
            if (!IsLinkActive)
            {
                LogManager.WriteError(
                    $"{this.GetLogInfos()}: Can't discovery SpeakerMates on an amplifier that it is not online");
                return (false, new List<ISpeakerMate>());
            }

            List<ISpeakerMate> discovered = new();

            if (AreSpeakerMatesBusy)
                return (false, discovered);
            using (var token = AreSpeakerMatesBusyLock.CreateWriteToken())
            {
                token.Acquire();
                if (AreSpeakerMatesBusy)
                    return (false, discovered);
                AreSpeakerMatesBusy = true;
            }

            try
            {
                // From here the caller's token also fires on disposal. The linked source is
                // disposed when the try block exits.
                using var cancellation = linkWithDisposeToken(cancellationToken);
                cancellationToken = cancellation.Token;

                onProgress?.Invoke(SpeakerMateDiscoveryPhase.Started);

                // Discovery
                var client = GetSpeakerMateClient();
                var result = await client.Discovery(cancellationToken);

                if (result == null || result.Error != null)
                {
                    LogManager.WriteError(
                        $"{this.GetLogInfos()}: Can't discovery SpeakerMates for reason: {result?.Error?.ToString() ?? "Invalid discovery response"}");
                    return (false, discovered);
                }

                // Counts only items on channels that answered without error. For example, a
                // channel reporting 3 items plus a channel with an error give a total of 3.
                int totalCandidateMates =
                    result.Result.Sum(x => x.Error == null ? x.Info.Count : 0);
                onProgress?.Invoke(SpeakerMateDiscoveryPhase.Identifying, TotalCandidateMates: totalCandidateMates);

                var succeededMates = 0;
                var hasFailures = false;
                await Parallel.ForEachAsync(result.Result,
                    cancellationToken,
                    async (discoveryResultChannel, token) =>
                    {
                        try
                        {
                            if (discoveryResultChannel.Error != null)
                            {
                                LogManager.WriteError(
                                    $"{this.GetLogInfos()}: Error scanning SpeakerMates '{discoveryResultChannel.Error?.ToString() ?? "Invalid discovery response"}'");
                                return;
                            }

                            // A channel number with no matching way is logged and skipped, so its
                            // items never count as found.
                            Way way =
                                Ways.FirstOrDefault(x =>
                                    x.GlobalIndex == discoveryResultChannel.Channel);

                            if (way == null)
                            {
                                LogManager.WriteError(
                                    $"{this.GetLogInfos()}: Cannot find way {discoveryResultChannel.Channel} for a SpeakerMate");
                                return;
                            }

                            foreach (var discoveryItem in discoveryResultChannel.Info)
                            {
                                if (discoveryItem.Error != null)
                                {
                                    LogManager.WriteError(
                                        $"{this.GetLogInfos()}: Error scanning SpeakerMate '{discoveryItem.Error?.ToString()}'");
                                    continue;
                                }

                                // Convert the info into flexa speaker mate
                                SpeakerMate speakerMate = new(way, discoveryItem);

                                // Initialize it (so discovery and init it's a single step)
                                if (!await speakerMate.Initialize(token))
                                {
                                    LogManager.WriteError(
                                        $"{this.GetLogInfos()}: SpeakerMate {speakerMate} could not be initialized");
                                    hasFailures = true;
                                }
                                else
                                {
                                    // Channels run in parallel, so the count and the list are
                                    // updated under a lock.
                                    lock (discovered)
                                    {
                                        succeededMates++;
                                        discovered.Add(speakerMate);
                                    }
                                    onProgress?.Invoke(SpeakerMateDiscoveryPhase.Identified,
                                        (int)discoveryResultChannel.Channel,
                                        discoveryItem.Id,
                                        succeededMates,
                                        totalCandidateMates);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            e.LogAsError();
                            hasFailures = true;
                        }
                    });

                // Cancellation here returns the partial list, the same as a failure, without
                // sending the Ended phase.
                if (cancellationToken.IsCancellationRequested || hasFailures)
                {
                    return (false, discovered);
                }

                onProgress?.Invoke(SpeakerMateDiscoveryPhase.Ended,
                    SucceededMates: succeededMates, TotalCandidateMates: totalCandidateMates);
                // Called while the busy flag is still set, since the finally runs only after this
                // return. If that pass checks the flag first, it reschedules itself after 1000 ms.
                TryInitializeSpeakerMates();
                return (true, discovered);
            }
            catch (OperationCanceledException)
            {
                return (false, discovered);
            }
            catch (Exception e)
            {
                e.LogAsError($"{this.GetLogInfos()}: exception on discovery");
                return (false, discovered);
            }
            finally
            {
                AreSpeakerMatesBusy = false;
            }
        }
        
        /// <summary>
        /// Broadcasts a firmware image to the given mates channel by channel, in 128-byte chunks.
        /// Each chunk carries its start offset and a CRC over all bytes from offset 0 to its end.
        /// Every mate in a channel is then finalized with the full length and full CRC. Returns
        /// true only if every channel and every mate succeeded. Returns false when busy or on any
        /// exception, after marking mates that are still updating as failed.
        /// </summary>
        public async Task<bool> UpdateSpeakerMates(IList<ISpeakerMate> speakerMates, byte[] fwBytes,
            CancellationToken cancellationToken = default)
        {
            // Thrown before the busy flag is taken, so a misuse leaves the flag untouched.
            if (speakerMates.Any(x => x.Amplifier != this))
                throw new InvalidOperationException("Can't update speaker mates of other devices");

            if (AreSpeakerMatesBusy)
                return false;
            using (var lockToken = AreSpeakerMatesBusyLock.CreateWriteToken())
            {
                lockToken.Acquire();
                if (AreSpeakerMatesBusy)
                    return false;
                AreSpeakerMatesBusy = true;
            }

            try
            {
                using var cancellation = linkWithDisposeToken(cancellationToken);
                cancellationToken = cancellation.Token;
                LogManager.WriteInformation($"{this.GetLogInfos()}: SpeakerMate broadcast firmware update began");
                foreach (var speakerMate in speakerMates.Cast<SpeakerMate>())
                {
                    LogManager.WriteInformation(
                        $"{this.GetLogInfos()}: SpeakerMate '{speakerMate.Id.ToHexString()}' queued for fw update");
                    speakerMate.SetUpdateProgress(0);
                }

                // Chunks are built once and shared by all channels. For a 300-byte image they
                // start at 0, 128 and 256, with sizes 128, 128 and 44.
                var chunks = new List<(byte[] chunk, uint startByte, uint crc)>();
                int endByte;
                for (int startByte = 0; // inclusive
                     startByte < fwBytes.Length;
                     startByte = endByte)
                {
                    int currentChunkSize = Math.Min(fwBytes.Length - startByte, 128);
                    if (currentChunkSize <= 0)
                        break;

                    byte[] currentChunk = fwBytes.ToSubArray(startByte, currentChunkSize);
                    endByte = startByte + currentChunkSize; // exclusive

                    // This CRC is cumulative, not per chunk. For the chunk at 128 it covers bytes
                    // 0 to 255 of the image.
                    var crc = calculateCrc(fwBytes, endByte);
                    chunks.Add((currentChunk, (uint)startByte, crc));
                }

                SpeakerMateApiClient apiClient = GetSpeakerMateClient();
                bool anyFailure = false;
                // Mates are grouped by their channel's GlobalIndex. Each chunk is sent once per
                // channel and reaches every mate on that channel, and channels run in parallel.
                await Parallel.ForEachAsync(speakerMates.Cast<SpeakerMate>().GroupBy(x => x.Channel.GlobalIndex),
                    cancellationToken,
                    async (speakerMatesByChannel, ct) =>
                    {
                        var anyFailureInGroup = false;
                        LogManager.WriteInformation(
                            $"{this.GetLogInfos()}: SpeakerMates broadcast firmware update began on channel {speakerMatesByChannel.Key}");
                        for (int i = 0; i < chunks.Count; i++)
                        {
                            (byte[] chunk, uint startByte, uint crc) = chunks[i];
                            var updateResponse = await apiClient.UploadFirmware(
                                speakerMatesByChannel.Key,
                                startByte,
                                chunk,
                                crc,
                                ct: ct);

                            if (updateResponse == null || updateResponse.Error != null)
                            {
                                LogManager.WriteError(
                                    $"{this.GetLogInfos()}: SpeakerMates on channel {speakerMatesByChannel.Key} failed to receive the firmware data '{updateResponse?.Error}'");

                                // On a chunk CRC nack, i drops by two before the loop's increment,
                                // so the previous chunk is resent followed by the current one. For
                                // example, a nack at i = 5 resumes at chunk 4. At i = 0 the floor
                                // of -1 makes it resend chunk 0.
                                if (updateResponse?.Error.Code == SpeakerMateErrorCode.ChunkCrc)
                                {
                                    // download of last package failed -- we retry with the last package:
                                    i = Math.Max(-1, i - 2);
                                    LogManager.WriteWarning(
                                        $"{this.GetLogInfos()}: SpeakerMates on channel {speakerMatesByChannel.Key} retransmitting old firmware package due to nack");
                                    continue;
                                }

                                // Any other error fails every mate on this channel and stops its
                                // transfer. Other channels continue.
                                anyFailureInGroup = true;
                                foreach (var speakerMate in speakerMatesByChannel)
                                {
                                    speakerMate.OnUpdateFailed();
                                }

                                break;
                            }

                            foreach (var speakerMate in speakerMatesByChannel)
                            {
                                // Progress is the share of chunks sent so far; after chunk index 1
                                // of 3 it is 2 / 3 × 100, about 66.7.
                                speakerMate.SetUpdateProgress(((double)i + 1) / chunks.Count * 100);
                            }
                        }

                        if (anyFailureInGroup)
                        {
                            anyFailure = true;
                            return;
                        }

                        // Finalization runs one mate at a time within a channel, and one failing
                        // mate does not stop the rest of that channel.
                        using var enumerator = speakerMatesByChannel.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            SpeakerMate speakerMate = enumerator.Current;
                            if (await speakerMate.FinalizeFirmwareUpdate(fwBytes.Length, calculateCrc(fwBytes, fwBytes.Length),
                                    ct))
                            {
                                LogManager.WriteInformation(
                                    $"{this.GetLogInfos()}: SpeakerMate '{speakerMate.Id.ToHexString()}' updated successfully");
                            }
                            else
                            {
                                LogManager.WriteError(
                                    $"{this.GetLogInfos()}: SpeakerMate '{speakerMate.Id.ToHexString()}' fw update has failed");
                                anyFailure = true;
                                anyFailureInGroup = true;
                            }
                        }

                        LogManager.Write(anyFailureInGroup ? LogMessageType.Error : LogMessageType.Information,
                            $"{this.GetLogInfos()}: SpeakerMates broadcast firmware update ended{(anyFailureInGroup ? " with errors" : " successfully")} on channel {speakerMatesByChannel.Key}");
                    });

                LogManager.Write(anyFailure ? LogMessageType.Error : LogMessageType.Information,
                    $"{this.GetLogInfos()}: SpeakerMates broadcast firmware update ended{(anyFailure ? " with errors" : " successfully")}");

                return !anyFailure;
            }
            catch (Exception e)
            {
                e.LogAsError();
                // Mates still flagged as updating when the exception arrives are marked failed;
                // mates that already finished are left as they are.
                var speakMatesWerentUpdated = speakerMates.Cast<SpeakerMate>().Where(x => x.IsUpdating);
                foreach (SpeakerMate speakerMate in speakMatesWerentUpdated)
                {
                    speakerMate.OnUpdateFailed();
                    LogManager.WriteError(
                        $"{this.GetLogInfos()}: SpeakerMate '{speakerMate.Id.ToHexString()}' fw update has failed");
                }

                return false;
            }
            finally
            {
                AreSpeakerMatesBusy = false;
            }
        }

        
        #region Speakermate utils
        /// <summary>
        /// Runs TryInitializeSpeakerMates again after the given delay in milliseconds. If this
        /// amplifier is disposed during the wait, the rerun is dropped.
        /// </summary>
        private void enqueueExecution(int delay)
        {
            var cancellationToken = m_disposeCancellationTokenSource.Token;
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(delay, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
 
                TryInitializeSpeakerMates();
            });
        }

        /// <summary>
        /// Computes a bitwise, least-significant-bit-first CRC over the first len bytes of buf,
        /// using the polynomial 0x82F63B78. It starts from all ones and inverts the result, so len
        /// 0 returns 0.
        /// </summary>
        internal static uint calculateCrc(byte[] buf, int len)
        {
            uint crc = 0;
            crc = ~crc;
            // Each byte is folded into the low eight bits, then shifted out one bit at a time. The
            // polynomial is XORed in whenever the bit shifted out is 1.
            for (int i = 0; i < len; ++i)
            {
                crc = crc ^ buf[i];
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 1) != 0)
                    {
                        crc = (crc >> 1) ^ 0x82F63B78;
                    }
                    else
                    {
                        crc = crc >> 1;
                    }
                }
            }
            return ~crc;
        }
        #endregion
    }
}
