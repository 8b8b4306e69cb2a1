/*
 * Models a DSP4 board as a synchronizable entity: it exposes remote components for inputs,
 * routing, locking, signal presence, supply voltages, GPS, accelerometer and per-module channels.
 * The main constructor builds these components and children, registers operations, and subscribes
 * to every channel mute so that overall mute is recomputed on each edit. It then applies the
 * model's default preset and builds the mute wrapper lists from the active, non-hidden channels.
 * Logging, availability checks and status export all walk Modules and their Channels in the same
 * nested order. The status export adds the lock code collections to the base status.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.DSP4.InputEqualizer;
using DalroVio.Audio.Models.DSP4.PreOutputEqualizer;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

using DalroVio.Audio.Common.Components.Descriptors;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Entities.Windows;
using DalroVio.Windows.Grouping;
using IProvideOverallMute = DalroVio.Entities.Interfaces.IProvideOverallMute;
using BaseEntity = DalroVio.Entities.RemoteableEntity;
using DeviceNameStateDescriptor = DalroVio.Audio.Models.Components.Descriptors.DeviceNameStateDescriptor;
namespace DalroVio.Audio.Models.DSP4
{
    public partial class DSP4 : SynchronizableEntity, IFeatureable, IPresetManageable, ISupportPresetLoad, ISupportPresetSave, ISupportPresetLock, ISupportPresetImport, ISupportPresetManagement, ISupportOutputVoltageLevel, IProvideGainReduction, IProvideMainsPresence, IProvideCurrentPresetInfo, ISupportPresetModified, ISupportInputProcessing, IFirmwareVersionsAwareComponentContainer, IGroupOverview, IProvideOverallMute, IProvideOverallPolarity, IProvideOverallGain, IProvideOverallDelay, IAdvancedGroupWrappable, IBasicGroupWrappable, ISupportAuxPresetCommand, IProvideRoleInfo, IMonitorable, ILogMeasures, ISupportChannelAvailability, IProvideMainMute, IProvideWaysCount, IHaveDspLoadLimitations, ISupportBypassInputEq, IProvideWsMutes, IArrayGroupableEntity, IProvideNetworkConfig, IProvideNetworkApplying, ISupportTuneSystemTest, IProvideRbMute, IProvideTemperature, IProvideTemperatureThresholds, IProvideDelayOnLoadingPreset
    {

        /// <summary>
        /// Passed to SetSilentRealignMode near the end of the main constructor.
        /// </summary>
        private const SilentRealignMode m_RealignMode = SilentRealignMode.ReadingOnly;
        /// <summary>
        /// Exposed through the static TemperatureHighThreshold property; it sits 5 degrees above
        /// the low threshold.
        /// </summary>
        private const double m_TemperatureHighThreshold = 70.0;
        private const double m_TemperatureLowThreshold = 65.0;
        private const bool RESET_DEADLINE = false;

        #region Private Members

        private int m_failedCommandsCount;
        private const int MAX_FAILED_COMMAND_COUNT = 5;

        /// <summary>
        /// Filled in the constructor with the Mute of every channel of every module, with no filter
        /// on activity or visibility.
        /// </summary>
        private List<RemoteableComponent<bool>> m_MutableChannels;
        private List<string> m_MutableChannelsDescription;
        private bool m_SignalPresenceActive;
        private bool m_InputEqActive;
        /// <summary>
        /// Rebuilt by initializeMainMutesWrappers and disposed by disposeComponentsWrappers;
        /// readonly so the list instance itself never changes.
        /// </summary>
        private readonly List<LineMutesComponentsWrapper> m_mainMutes = new List<LineMutesComponentsWrapper>();
        private readonly List<MuteComponentWrapper> m_tuneSystemTestMutes = new List<MuteComponentWrapper>();

        /// <summary>
        /// Maps each group to a ushort value and is handed out as-is by GroupsAssociationTable, so
        /// callers share this one instance.
        /// </summary>
        private readonly ThreadSafeDictionary<IGroup, ushort> m_GroupsAssociationTable = new ThreadSafeDictionary<IGroup, ushort>();

        private List<Command> m_failedCommands = new List<Command>();

        private SimpleObservableCollection<PresetEntry> m_PresetEntryList;

        private bool m_IsInError;
        private string m_AdditionalDescription = string.Empty;
        private Timer m_FailedCommandsTimer;
        /// <summary>
        /// Created in the constructor with OnErrorTimerTimeout and armed with 2000 each time
        /// IsInError turns true.
        /// </summary>
        private Timer m_ErrorTimer;
        private AdvancedGroupGenerationToken m_PendingGenerationToken;
        /// <summary>
        /// Read by HasMultipleChannels and rebuilt by refreshAvailableChannels, which the
        /// constructor calls after the default preset is applied.
        /// </summary>
        private List<DSP4Channel> m_availableChannels = new List<DSP4Channel>();

        /// <summary>
        /// Recomputed by UpdateAvailablePortProtocols whenever CommunicationAddress changes; starts
        /// empty.
        /// </summary>
        private IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> m_availablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>();
        private bool m_overallGroupMute;
        private bool m_overallMute;
        private bool m_overallInputMute;
        private string m_overallMuteDescription;
        private bool m_limitDspLoad;

        private IPAddress m_hypotheticalIP;

        private bool m_isApplyingNetwork;

        #endregion Private Members

        protected override string GetContainerDescription()
        {
            return "The DSP4 Board";
        }

        protected override string GetContainerName()
        {
            // With an empty role info, as the shorter constructors pass, the name is just "DSP4";
            // with role info "A" it would be "DSP4A".
            return "DSP4" + RoleInfo;
        }

        /// <summary>
        /// Wired in the constructor to every channel Mute. Only EditableState changes trigger the
        /// overall mute recalculation; changes to any other property of the mute are ignored.
        /// </summary>
        void OutputMute_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<bool>.EditableState))
            {
                UpdateOverallMute();
            }
        }

        /// <summary>
        /// Disposes the wrappers in both mute lists and empties them.
        /// </summary>
        private void disposeComponentsWrappers()
        {
            m_mainMutes.DisposeAllThenClear();
            m_tuneSystemTestMutes.DisposeAllThenClear();
        }

        /// <summary>
        /// Builds a single LineMutesComponentsWrapper around the board-level Mute, carrying one
        /// child wrapper per active, non-hidden channel. Sort indices run across modules without
        /// restarting: two modules with three visible channels each give indices 0 to 5. Existing
        /// wrappers are disposed first, so calling this again replaces rather than appends.
        /// </summary>
        private void initializeMainMutesWrappers()
        {
            m_mainMutes.DisposeAllThenClear();

            var channelComponentsWrapper = new List<LineMutesComponentsWrapper.LineMuteWrapper>();
            int sortIndex = 0;
            foreach (var module in Modules)
            {
                foreach (var channel in module.Channels.Where(x => x.IsItemActive && x.ChannelVisibility.EditableState != LockingType.Hidden))
                {
                    channelComponentsWrapper.Add(new LineMutesComponentsWrapper.LineMuteWrapper(channel.Mute, sortIndex)
                    {
                        Description = channel.GlobalIndexForUser.ToString()
                    });
                    sortIndex++;
                }
            }
            // The outer wrapper gets sort index 0 and selects and groups with this board.
            m_mainMutes.Add(new LineMutesComponentsWrapper(Mute, this, channelComponentsWrapper, 0)
            {
                ItemToSelect = this,
                ItemsToSelect = this.ToEnumerable(),
                Groupable = this
            });
            OnPropertyChanged(nameof(MainMutes));
        }

        /// <summary>
        /// Same channel filter and cross-module sort order as the main mutes, but each channel gets
        /// its own MuteComponentWrapper. Each wrapper selects its channel instead of the board,
        /// while grouping still goes through this board.
        /// </summary>
        private void initializeTuneSystemTestMutesWrappers()
        {
            m_tuneSystemTestMutes.DisposeAllThenClear();
            int sortIndex = 0;
            foreach (var module in Modules)
            {
                foreach (var channel in module.Channels.Where(x => x.IsItemActive && x.ChannelVisibility.EditableState != LockingType.Hidden))
                {
                    m_tuneSystemTestMutes.Add(new MuteComponentWrapper(channel.Mute, channel, sortIndex)
                    {
                        Description = channel.GlobalIndexForUser.ToString(),
                        ItemToSelect = channel,
                        Groupable = this
                    });
                    sortIndex++;
                }
            }
            OnPropertyChanged(nameof(TuneSystemTestMutes));
        }

        /// <summary>
        /// Both lists read the same Modules and channel filter, so this must run after channel
        /// visibility is known; the constructor calls it last.
        /// </summary>
        private void initializeComponentsWrappers()
        {
            initializeTuneSystemTestMutesWrappers();
            initializeMainMutesWrappers();
        }

        public bool HasMultipleChannels
        {
            // False when zero or one channel is available; true from two upward.
            get { return m_availableChannels.Count > 1; }
        }

        public RemoteComponent<double> DSPLoad
        {
            get;
            private set;
        }

        public RemoteComponent<double> DSPLoadPeak
        {
            get;
            private set;
        }

        public RemoteComponent<double> SelectedInput
        {
            get;
            private set;
        }

        public RemoteableComponent<bool> OnOff
        {
            get;
            private set;
        }

        public LockableRemoteableComponent.WithCommand<InputChannelSelectionEnum> InputRouting
        {
            get;
            private set;
        }

        public AnalogInput[] AnalogInputs
        {
            get;
            private set;
        }

        public DigitalInput[] DigitalInputs
        {
            get;
            private set;
        }

        public LockableRemoteableComponent.WithCommand<ReproductionModeEnum> DigitalMode
        {
            get;
            private set;
        }

        public LockableRemoteableComponent.WithCommand<RoutingModeEnum> ARoutingMode
        {
            get;
            private set;
        }

        public RemoteableComponent<RoutingModeEnum> BRoutingMode
        {
            get;
            private set;
        }

        public LockableRemoteableComponent.WithCommand<DigitalBackupEnum> DigitalBackup
        {
            get;
            private set;
        }

        public LockableRemoteableComponent.WithCommand<double> DigitalGainTrim
        {
            get;
            private set;
        }

        public NetworkBoard Network
        {
            get;
            private set;
        }

        public RemoteComponent<ushort> SlotLockingCode
        {
            get;
            private set;
        }

        /// <summary>
        /// Each Is*Locked reports the IsLocked state of the matching lock code component.
        /// </summary>
        public bool IsSourceLocked
        {
            get { return this.SourceLockCode.IsLocked; }
        }
        public bool IsOutputEqLocked
        {
            get { return this.OutputEqLockCode.IsLocked; }
        }
        public bool IsChannelLocked
        {
            get { return this.ChannelLockCode.IsLocked; }
        }

        /// <summary>
        /// Matches the given code against the locally editable value of the lock code, not the
        /// remote one; returns true only on an exact match.
        /// </summary>
        public bool CheckSourceLockCode(ushort lockCode)
        {
            return lockCode == SourceLockCode.EditableState;
        }

        public bool CheckOutputEqLockCode(ushort lockCode)
        {
            return lockCode == OutputEqLockCode.EditableState;
        }

        public bool CheckChannelLockCode(ushort lockCode)
        {
            return lockCode == ChannelLockCode.EditableState;
        }


        public RemoteableLockerComponent<ushort> SourceLockCode
        {
            get;
            private set;
        }

        public RemoteableLockerComponent<ushort> OutputEqLockCode
        {
            get;
            private set;
        }

        public RemoteableLockerComponent<ushort> ChannelLockCode
        {
            get;
            private set;
        }

        public GroupCollection Groups { get; set; }

        private List<UpdateGetGroupStruct> GroupsOperations { get; set; }

        private List<UpdateGetDSP4GroupFilter> FiltersOperations { get; set; }

        public ThreadSafeDictionary<IGroup, ushort> GroupsAssociationTable
        {
            get
            {
                return m_GroupsAssociationTable;
            }
        }


        /// <summary>
        /// Only children that themselves implement IFeatureable take part in the feature tree.
        /// </summary>
        IEnumerable<IFeatureable> IFeatureable.FeatureableChildren { get { return GetChildren().OfType<IFeatureable>(); } }
        public FeatureCollection Features { get; private set; }

        public static double TemperatureLowThreshold
        {
            get { return m_TemperatureLowThreshold; }
        }

        public static double TemperatureHighThreshold
        {
            get { return m_TemperatureHighThreshold; }
        }

        public bool IsInError
        {
            get
            {
                return m_IsInError;
            }
            // Ignores writes of the current value, so neither the notification nor the timer fires
            // twice for the same state. Setting false only clears the flag; it does not touch the
            // timer.
            private set
            {
                if (m_IsInError != value)
                {
                    m_IsInError = value;

                    OnPropertyChanged(nameof(IsInError));

                    if (m_IsInError)
                    {
                        armTimer(m_ErrorTimer, 2000);
                    }
                }
            }
        }

        public string RoleInfo { get; private set; }

        public RemoteComponent<bool> Ready
        {
            get;
            private set;
        }

        public DSP4InputEqualizer InputEqualizer
        {
            get;
            private set;
        }

        public DSP4PreOutputEqualizer PreOutputEqualizer
        {
            get;
            private set;
        }

        public DSP4Module[] Modules
        {
            get;
            private set;
        }

        public RemoteableComponent<bool> Mute
        {
            get;
            private set;
        }

        public RemoteComponent<int> CurrentPresetNumber
        {
            get;
            private set;
        }

        public RemoteComponent<string> CurrentPresetName
        {
            get;
            private set;
        }

        public RemoteComponent<bool> CurrentPresetModified
        {
            get;
            private set;
        }

        public RemoteComponent<KeyPressedEnum> Touched
        {
            get;
            private set;
        }

        public RemoteComponent<InputPlayingEnum> CurrentInput
        {
            get;
            private set;
        }

        public RemoteComponent<CurrentInputPlayingEnum> CurrentInputPlaying
        {
            get;
            private set;
        }

        public RemoteableComponent<bool> SignalPresence
        {
            get;
            private set;
        }

        public RemoteComponent<bool> AnalogSignalPresence
        {
            get;
            private set;
        }

        public RemoteComponent<bool> DigitalLeftSignalPresence
        {
            get;
            private set;
        }

        public RemoteComponent<bool> DigitalRightSignalPresence
        {
            get;
            private set;
        }

        public RemoteComponent<double> V12Positive
        {
            get;
            private set;
        }

        public RemoteComponent<double> V12Negative
        {
            get;
            private set;
        }

        public RemoteComponent<double> VExt
        {
            get;
            private set;
        }

        public RemoteComponent<double> ExternalInputGain
        {
            get;
            private set;
        }

        public RemoteComponent<bool> PowerLed
        {
            get;
            private set;
        }

        public GPS GPS
        {
            get;
            private set;
        }

        public Accelerometer Accelerometer
        {
            get;
            private set;
        }

        /// <summary>
        /// Chains to the main constructor with no owner model and an empty role info.
        /// </summary>
        public DSP4(BaseDSP4Model model, Guid? id)
            : this(model, id, null, "")
        { }


        /// <summary>
        /// Chains to the main constructor with an empty role info.
        /// </summary>
        public DSP4(BaseDSP4Model model, Guid? id, IEntityModel ownerModel)
            : this(model, id, ownerModel, "")
        {
        }

        /// <summary>
        /// Yields nothing, so there are no string info components to log.
        /// </summary>
        public IEnumerable<RemoteComponent<string>> GetLogMeasuresInfo()
        {
            yield break;
        }

        /// <summary>
        /// Columns come in the same module-then-channel order that GetLogMeasures walks. After
        /// three header columns there is one temperature column per module and six columns per
        /// channel. One module with two channels gives 3 + 1 + 12 = 16 names. Indices are shown
        /// one-based, so Index 0 becomes "Ch 1".
        /// </summary>
        public IEnumerable<string> GetLogMeasuresDescriptions()
        {
            yield return "Timestamp (yyyy-MM-ddTHH:mm:ss.fffZ)";
            yield return "Amplifier name";
            yield return "Current preset";
            foreach (DSP4Module c in Modules.OfType<DSP4Module>())
            {
                yield return $"Temperature Mod {c.Index + 1} (°C)";

                foreach (DSP4Channel channel in c.Channels.OfType<DSP4Channel>())
                {
                    yield return $"Output Voltage (VPeak) Ch {channel.Index + 1}";
                    yield return $"Output Current (IPeak) Ch {channel.Index + 1}";
                    yield return $"Output Power (VA) Ch {channel.Index + 1}";
                    yield return $"Real Power (W) Ch {channel.Index + 1}";
                    yield return $"Gain Reduction (dB) Ch {channel.Index + 1}";
                    yield return $"Load Impedance (Ohm) Ch {channel.Index + 1}";
                }
            }
        }

        /// <summary>
        /// Yields the amplifier name and preset name, then per module its temperature and per
        /// channel six values, in the same order as the channel columns of
        /// GetLogMeasuresDescriptions.
        /// </summary>
        public IEnumerable<object> GetLogMeasures()
        {
            yield return RemoteableName.RemoteState;
            yield return CurrentPresetName.RemoteState;
            foreach (DSP4Module c in Modules.OfType<DSP4Module>())
            {
                yield return c.Temperature.RemoteState;
                foreach (DSP4Channel channel in c.Channels.OfType<DSP4Channel>())
                {
                    yield return channel.VOut.RemoteState;
                    yield return channel.IOut.RemoteState;
                    // Peak voltage times peak current halved gives volt-amperes from peak values;
                    // for example, 100 V peak and 10 A peak log 500.
                    yield return channel.VOut.RemoteState * channel.IOut.RemoteState / 2;
                    yield return channel.PeakPower.RemoteState;
                    yield return channel.GainReduction.RemoteState;
                    yield return channel.LoadImpedance.RemoteState;
                }
            }
        }

        /// <summary>
        /// Returns false only when some channel in any module has this Index and is both active and
        /// hidden. An index that matches no channel, or matches only inactive or visible ones,
        /// still counts as available.
        /// </summary>
        public bool IsAvailableByIndex(int channelIdx)
        {
            bool isAnyActive = true;
            foreach (DSP4Module module in Modules.OfType<DSP4Module>())
            {
                foreach (DSP4Channel ch in module.Channels.OfType<DSP4Channel>())
                {
                    if (ch.Index == channelIdx && ch.IsItemActive && ch.ChannelVisibility.EditableState == LockingType.Hidden)
                    {
                        isAnyActive = false;
                    }
                }
            }
            return isAnyActive;
        }

        /// <summary>
        /// The base link handling runs first. An entity id with exactly one '|' has its second part
        /// taken as the serial, so "x|1234" sets serial "1234"; ids with no separator or several
        /// separators leave the serial unchanged.
        /// </summary>
        protected override void OnLinked(string entityId, string communicationId, string protocolId, bool linkActive)
        {
            base.OnLinked(entityId, communicationId, protocolId, linkActive);

            string[] split = entityId.Split('|');
            if (split.Length == 2)
            {
                SetSerial(split[1]);
            }
        }

        /// <summary>
        /// The order of these steps matters. The error timer exists before anything can set
        /// IsInError, and Features exists before components and children are created. The operation
        /// lists are created before RegisterOperations. Mute subscriptions are made after the
        /// modules exist, and the preset is applied before available channels and wrappers are
        /// built so they see its channel visibility.
        /// </summary>
        public DSP4(BaseDSP4Model model, Guid? id, IEntityModel ownerModel, string roleInfo) : base(model, id, ownerModel)
        {
            // Temperature takes its state details from the model's module temperature descriptor.
            Temperature = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ModuleTemperatureStateDescriptor.Instance), nameof(Temperature));
            TemperaturePercentage = new RemoteComponent<int>(this, new RangedStateDetails<int>(-1, -1, 1000), nameof(TemperaturePercentage));
            m_ErrorTimer = new Timer(OnErrorTimerTimeout);

            CreateGroupCollection(new GroupCollection(this, 8));

            RoleInfo = roleInfo;
            Features = new FeatureCollection(this);
            InitializeComponents();
            InitializeChildren();

            FiltersOperations = new List<UpdateGetDSP4GroupFilter>();
            GroupsOperations = new List<UpdateGetGroupStruct>();

            RegisterOperations();

            SetSilentRealignMode(m_RealignMode);

            // initialize collections for overall mute states
            m_MutableChannels = new List<RemoteableComponent<bool>>();
            m_MutableChannelsDescription = new List<string>();

            foreach (DSP4Module module in Modules)
            {
                foreach (DSP4Channel dsp4channel in module.Channels)
                {
                    m_MutableChannels.Add(dsp4channel.Mute);
                    // Every channel is subscribed, including inactive or hidden ones, unlike the
                    // wrapper lists.
                    dsp4channel.Mute.PropertyChanged += OutputMute_PropertyChanged;
                }
            }

            // Lets this entity's own property changes drive dependent notifications through
            // DSP4_PropertyChanged.
            PropertyChanged += DSP4_PropertyChanged;

            if (model.DefaultPreset != null)
            {
                // The default preset is applied as a non-event-driven status tree, and the import
                // flag is cleared right after.
                this.SetStatusTree(model.DefaultPreset.ShallowClone(), isEventDriven: false);
                m_isImportingPaw = false;
            }

            refreshAvailableChannels();
            initializeComponentsWrappers();
        }

        /// <summary>
        /// Maps own changes to dependents: safe mode changes affect CanBypassInputEq, Name changes
        /// surface as AmplifierName, and a new communication address recomputes the port protocols.
        /// </summary>
        private void DSP4_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsInSafeMode))
            {
                OnPropertyChanged(nameof(CanBypassInputEq));
            }
            else if (e.PropertyName == nameof(BaseEntity.Name))
            {
                OnPropertyChanged(nameof(AmplifierName));
            }
            else if (e.PropertyName == nameof(BaseEntity.CommunicationAddress))
            {
                UpdateAvailablePortProtocols();
            }
        }

        /// <summary>
        /// Editing the name component sends a SetName command through InvokeCommand, using
        /// m_InvokeDelay.
        /// </summary>
        protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            BaseDSP4Model dsp4Model = (BaseDSP4Model)Model;

            return new RemoteableComponent.WithCommand<string>(this, dsp4Model.GetStateDetails<StateDetails<string>>(DeviceNameStateDescriptor.Instance), value =>
           {
               InvokeCommand(new SetName(value), m_InvokeDelay);
           });
        }

        /// <summary>
        /// Starts from the base status and adds three registry entries: the source and output EQ
        /// lock parameter collections as bytes, and the channel locking bytes.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Process)
        {
            BaseStatus status = base.GetStatus(operation);

            SourceLockingParametersCollection sourceLockingBytes = GetSourceLockingParameters();
            OutputEqParametersCollection outputEqLockingBytes = GetOutputEqParameters();
            byte[] channelLockingBytes = GetChannelLockingBytes();

            status.Registry.Add("SourceCollection", sourceLockingBytes.GetBytes(sourceLockingBytes));
            status.Registry.Add("OutputCollection", outputEqLockingBytes.GetBytes(outputEqLockingBytes));
            status.Registry.Add("ChannelCollection", channelLockingBytes);

            // The GUID entry is added only when this board has a Parent; a standalone board's
            // status carries no Id here.
            if (Parent != null)
            {
                status.Registry.Add("GUID", Id);
            }
            return status;
        }

    }
}
