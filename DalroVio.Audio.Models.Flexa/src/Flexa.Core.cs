using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Events.Enums;
using DalroVio.Audio.Presets.Interfaces;
using DalroVio.Audio.Common.Enums;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Events;
using DalroVio.Events.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using GetPresetListOperation = DalroVio.Audio.Common.Flexa.Operations.GetPresetListOperation;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The construction of the Flexa entity: its fields, the block tree (FlexaWrapper) built from
    /// the channel counts of the model, the operation handlers, the authentication with the
    /// device, and the members of its interfaces that read the blocks.
    /// </summary>
    public abstract partial class Flexa
    {
        #region Constants

        /// <summary>
        /// Pause between the commands of a multi-command status acquisition, in ms (value not
        /// given by the sources).
        /// </summary>
        public const int SETTING_STATUS_MULTICOMMAND_ACQUIRE_INTERVAL_MS = 128;

        #endregion

        #region Fields

        protected FlexaWrapper m_amplifierBlock;

        private readonly int m_numberOfInputChannels;
        private readonly int m_numberOfOutputChannels;

        private readonly ThreadSafeList<LineMutesComponentsWrapper> m_mainMutes = new ThreadSafeList<LineMutesComponentsWrapper>();
        private readonly ThreadSafeList<MuteComponentWrapper> m_tuneSystemTestMutes = new ThreadSafeList<MuteComponentWrapper>();
        private readonly ThreadSafeList<PolarityComponentWrapper> m_mainPolarities = new ThreadSafeList<PolarityComponentWrapper>();
        private readonly ThreadSafeList<MeterComponentWrapper> m_mainInputMeters = new ThreadSafeList<MeterComponentWrapper>();
        private readonly ThreadSafeList<MeterComponentWrapper> m_mainOutputMeters = new ThreadSafeList<MeterComponentWrapper>();
        private readonly ThreadSafeList<EqualizerComponentWrapper> m_mainInputEqualizers = new ThreadSafeList<EqualizerComponentWrapper>();
        private readonly ThreadSafeList<ImpedanceComponentWrapper> m_mainImpedances = new ThreadSafeList<ImpedanceComponentWrapper>();
        private readonly ThreadSafeList<DampingControlComponentWrapper> m_mainDampingControls = new ThreadSafeList<DampingControlComponentWrapper>();
        private readonly ThreadSafeList<ShadingComponentWrapper> m_mainShadings = new ThreadSafeList<ShadingComponentWrapper>();
        private readonly ThreadSafeList<GainComponentWrapper> m_mainGains = new ThreadSafeList<GainComponentWrapper>();
        private readonly ThreadSafeList<DelayComponentWrapper> m_mainDelays = new ThreadSafeList<DelayComponentWrapper>();
        private readonly ThreadSafeList<GpiComponentWrapper> m_gpis = new ThreadSafeList<GpiComponentWrapper>();

        private readonly ThreadSafeList<IPresetInfo> m_presetList = new ThreadSafeList<IPresetInfo>();
        private readonly ThreadSafeList<IPresetInfo> m_pspkPresetList = new ThreadSafeList<IPresetInfo>();
        private DateTime m_lastListUpdateTime = DateTime.MinValue;
        private DateTime m_pspkListLastListUpdateTime = DateTime.MinValue;
        private string m_presetLockPsw = "";
        private bool m_needPresetLock;
        private int m_currentFpspkPresetListVersion;

        private bool m_isApplyingNetwork;
        private IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> m_availablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>();
        private IPAddress m_hypotheticalIP;

        private string m_currentAccount;
        private bool m_isAuthenticated;
        private string m_currentSettingModelId;
        private FeatureCollection m_features;

        #endregion

        #region Constructors

        protected Flexa(FlexaBasedModel model, Guid? id, int inputChannels, int outputChannels)
            : base(model, id)
        {
            m_numberOfInputChannels = inputChannels;
            m_numberOfOutputChannels = outputChannels;

            SpeakersLineComponents = new ThreadSafeList<SpeakerComponentWrapper>();

            Temperature = new RemoteComponent<double>(this, new StateDetails<double>(0.0), nameof(Temperature));
            TemperaturePercentage = new RemoteComponent<int>(this, new StateDetails<int>(0), nameof(TemperaturePercentage));
            MacAddress = new RemoteComponent<PhysicalAddress>(this, new StateDetails<PhysicalAddress>(PhysicalAddress.None), nameof(MacAddress));

            RegisterOperations();
            OperationUnhandled += (sender, e) => HandleCustomOperations(e.Operation);

            InitializeComponents();
        }

        #endregion

        #region Block tree

        /// <summary>
        /// Builds the block tree: the amplifier block and everything below it, then the wrappers
        /// the workspace reads. Derived entities add their components after calling the base.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            m_amplifierBlock = CreateAmplifierBlock();
            m_amplifierBlock.Initialize();

            foreach (var speaker in Speakers)
                speaker.PropertyChanged += Speaker_PropertyChanged;
            foreach (var way in Ways)
            {
                way.Name.PropertyChanged += WayName_PropertyChanged;
                way.SupportsDamping.PropertyChanged += SupportsDamping_PropertyChanged;
                way.SupportsNominalImpedanceDetection.PropertyChanged += SupportsNominalImpedanceDetection_PropertyChanged;
            }
            if (CurrentPresetNumber != null)
                CurrentPresetNumber.PropertyChanged += CurrentPresetNumber_PropertyChanged;
            if (PresetModified != null)
                PresetModified.PropertyChanged += PresetModified_PropertyChanged;
            attachNetworkingEvents();

            InitializeComponentsWrappers();
        }

        /// <summary>
        /// The amplifier block of the entity; families with more blocks return their own.
        /// </summary>
        protected virtual FlexaWrapper CreateAmplifierBlock()
        {
            return new FlexaWrapper("flexa", this);
        }

        public FlexaWrapper AmplifierBlock => m_amplifierBlock;

        /// <summary>
        /// The entity's blocks (the amplifier block and every block below it, depth first) that match the predicate.
        /// </summary>
        public IEnumerable<IBlock> FindBlocks(Func<IBlock, bool> predicate)
        {
            return findBlocks(GetChildren(), predicate);
        }

        private static IEnumerable<IBlock> findBlocks(IEnumerable<IComponentContainer> containers, Func<IBlock, bool> predicate)
        {
            foreach (var container in containers)
            {
                if (container is IBlock block && predicate(block))
                    yield return block;
                foreach (var child in findBlocks(container.Children, predicate))
                    yield return child;
            }
        }

        /// <summary>
        /// The amplifier block is the entity's child container: searches, paths and the status tree
        /// reach the blocks through it.
        /// </summary>
        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            foreach (var child in base.GetChildren())
                yield return child;
            if (m_amplifierBlock != null)
                yield return m_amplifierBlock;
        }

        public new FlexaBasedModel Model => (FlexaBasedModel)base.Model;

        public int NumberOfInputChannels => m_numberOfInputChannels;

        public int NumberOfOutputChannels => m_numberOfOutputChannels;

        public InputSource InputSource => m_amplifierBlock?.InputSource;

        public InputMatrix InputMatrix => m_amplifierBlock?.InputMatrix;

        public InputProcessing InputProcessing => m_amplifierBlock?.InputProcessing;

        public PreOutputProcess PreOutputProcessing => m_amplifierBlock?.PreOutputProcessing;

        public ObservableCollection<Way> Ways => m_amplifierBlock?.Ways;

        public ObservableCollection<Speaker> Speakers => m_amplifierBlock?.InternalRouting?.Speakers;

        public InternalRouting InternalRouting => m_amplifierBlock?.InternalRouting;

        /// <summary>
        /// The name, application, revision and application notes of the active-speaker preset (the
        /// whole routing layout) last applied; kept by the internal routing.
        /// </summary>
        public EditableComponent<string> ActiveSpeakerPresetName => m_amplifierBlock?.InternalRouting?.ActiveSpeakerPresetName;

        public EditableComponent<string> ActiveSpeakerApplication => m_amplifierBlock?.InternalRouting?.ActiveSpeakerApplication;

        public EditableComponent<string> ActiveSpeakerRevision => m_amplifierBlock?.InternalRouting?.ActiveSpeakerRevision;

        public EditableComponent<string> ActiveSpeakerApplicationNotes => m_amplifierBlock?.InternalRouting?.ActiveSpeakerApplicationNotes;

        public General General => m_amplifierBlock?.General;

        public PowerSupply PowerSupply => m_amplifierBlock?.PowerSupply;

        public Digi Digi => m_amplifierBlock?.Digi;

        public HarmonicaBlock Harmonica => m_amplifierBlock?.Harmonica;

        public DanteConfiguration Dante => m_amplifierBlock?.Dante;

        public Networking Networking => m_amplifierBlock?.Networking;

        public MaxCurrentDraw MaxCurrentDraw => m_amplifierBlock?.General?.MaxCurrentDraw;

        /// <summary>
        /// The wrappers of the speakers' lines (matrix and matching views).
        /// </summary>
        protected ThreadSafeList<SpeakerComponentWrapper> SpeakersLineComponents { get; }

        #endregion

        #region Operations

        /// <summary>
        /// Registers the handlers of the operations the device sends; derived entities add theirs
        /// after calling the base.
        /// </summary>
        protected virtual void RegisterOperations()
        {
            Register(typeof(ReadingsSlowOperation), o => ReadingsSlowOperationHandler((ReadingsSlowOperation)o));
            Register(typeof(ReadingsMetersOperation), o => { readingsMetersOperationHandler((ReadingsMetersOperation)o); return true; });
            Register(typeof(ResetLiveImpedanceOperation), o => { resetLiveImpedanceOperationHandler((ResetLiveImpedanceOperation)o); return true; });
            Register(typeof(SetTimeOperation), o => { setTimeOperationHandler((SetTimeOperation)o); return true; });
            Register(typeof(StatusUpdateOperation), o => { statusUpdateOperationHandler((StatusUpdateOperation)o); return true; });
            Register(typeof(GetPresetListOperation), o => { getPresetListOperationHandler((GetPresetListOperation)o); return true; });
            Register(typeof(AuthenticationOperation), o => authenticationOperationHandler((AuthenticationOperation)o));
            Register(typeof(LogoutOperation), o => logoutOperationHandler((LogoutOperation)o));
            Register(typeof(GetDanteInfoOperation), o => Dante == null || Dante.GetDanteInfoOperationHandler((GetDanteInfoOperation)o, (o.Command as GetDanteInfoCommand)?.AskFor ?? DanteParams.All));
            Register(typeof(GetNetworkStatusOperation), o => getNetworkStatusOperationHandler((GetNetworkStatusOperation)o));
        }

        /// <summary>
        /// Values read from the device by key (<see cref="GetValueOperation"/>): each key is the
        /// path of a component of the block tree and its value becomes the component's remote
        /// state; once the entity is initialized the editable side follows. Keys that name no
        /// remote component and values that do not convert are skipped.
        /// </summary>
        protected bool OperationHandler(Operation operation)
        {
            if (!(operation is GetValueOperation getValue))
                return false;

            var changed = new List<IRemoteableComponent>();
            foreach (var entry in getValue.Values)
            {
                object value = entry.Value;
                if (!(m_amplifierBlock?.GetComponentFromPath(entry.Key) is IRemoteComponent component))
                    continue;

                if (!tryConvertObjectToValidComponentValue(component, value, out var converted) &&
                    (component.RemoteState == null || !value.TryConvertTo(component.RemoteState.GetType(), out converted)))
                {
                    LogManager.WriteWarning($"Can't convert value {value} for component {entry.Key}");
                    continue;
                }

                component.UpdateRemoteState(converted);
                if (component is IRemoteableComponent remoteable && !IsInitializing)
                    changed.Add(remoteable);
            }

            if (changed.Count != 0)
                ForceSynchronizeEditableFromRemote(changed, true, true);
            return true;
        }

        /// <summary>
        /// Operations no handler is registered for; derived entities handle their own.
        /// </summary>
        protected virtual OperationHandlingResult HandleCustomOperations(Operation o)
        {
            return o.Result;
        }

        private bool getNetworkStatusOperationHandler(GetNetworkStatusOperation operation)
        {
            Networking?.GetNetworkStatusOperationHandler(operation);
            Dante?.NetworkConfiguration.GetNetworkStatusOperationHandler(operation);
            return true;
        }

        #endregion

        #region Speaker presets

        /// <summary>
        /// The default values a speaker-preset dictionary stores belong to the device the preset
        /// was made on; this entity, freshly created for the preset, gives its own: every key of
        /// the dictionary that the conversion of its first speaker also gives takes this entity's
        /// value. Derived entities add the keys of their own blocks.
        /// </summary>
        public virtual void EnsureSpeakerPresetDefaultValues(Dictionary<string, string> dictionary)
        {
            if (dictionary == null || Speakers == null || Speakers.Count == 0)
                return;

            foreach (var entry in SpeakerToV2Dictionary(0))
            {
                if (dictionary.ContainsKey(entry.Key))
                    dictionary[entry.Key] = entry.Value;
            }
        }

        #endregion

        #region IAuthenticatedDevice

        public event AuthenticationFailedEventDelegate OnAuthenticationFailed;
        public event AuthenticationSucceededEventDelegate OnAuthenticationSucceeded;
        public event LoggedoutEventDelegate OnLogout;

        public string CurrentAccount
        {
            get { return m_currentAccount; }
            set
            {
                if (m_currentAccount == value)
                    return;
                m_currentAccount = value;
                OnPropertyChanged(nameof(CurrentAccount));
            }
        }

        public bool IsAuthenticated
        {
            get { return m_isAuthenticated; }
            set
            {
                if (m_isAuthenticated == value)
                    return;
                m_isAuthenticated = value;
                OnPropertyChanged(nameof(IsAuthenticated));
            }
        }

        /// <summary>
        /// Sends the credentials; the device's answer raises OnAuthenticationSucceeded or
        /// OnAuthenticationFailed.
        /// </summary>
        public void Login(string username, string password)
        {
            CurrentAccount = username;
            InvokeCommand(new LoginCommand(username, password, DiscoveryString));
        }

        public void LogoutSynchronous()
        {
            InvokeCommandSynchronous(new LogoutCommand(), out Operation operation);
            if (operation is LogoutOperation logout)
                logoutOperationHandler(logout);
        }

        private bool authenticationOperationHandler(AuthenticationOperation operation)
        {
            IsAuthenticated = operation.Authenticated;
            if (operation.Authenticated)
                OnAuthenticationSucceeded?.Invoke(this, CurrentAccount);
            else
                OnAuthenticationFailed?.Invoke(this, CurrentAccount, operation.Result?.Message);
            return true;
        }

        private bool logoutOperationHandler(LogoutOperation operation)
        {
            var account = CurrentAccount;
            IsAuthenticated = false;
            CurrentAccount = null;
            OnLogout?.Invoke(this, account);
            return true;
        }

        #endregion

        #region Abstract members of the remoteable entity

        protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            return new RemoteableComponent.WithCommand<string>(this, new StateDetails<string>(string.Empty), x => InvokeCommand(new SetDeviceNameCommand(x)), "Name");
        }

        /// <summary>
        /// The initialization reads every value of the amplifier.
        /// </summary>
        protected override Command GetInitializationCommand()
        {
            return new DalroVio.Audio.Common.Commands.GetValuesCommand(m_amplifierBlock?.GetBlockPath() ?? "flexa");
        }

        public override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            return GetAlarmsSentries(true);
        }

        /// <summary>
        /// The restrictions of the blocks follow the firmware version, so they are applied again
        /// whenever it changes.
        /// </summary>
        protected override void OnFirmwareVersionChanged()
        {
            base.OnFirmwareVersionChanged();
            OnRestrictionsLoaded();
        }

        /// <summary>
        /// Runs once the restrictions of the current firmware are known; the properties that
        /// depend on them are announced again.
        /// </summary>
        protected virtual void OnRestrictionsLoaded()
        {
            OnPropertyChanged(nameof(FirmwareVersions));
        }

        #endregion

        #region Device state

        public bool IsInError => LinkState == LinkState.Disconnected || (m_amplifierBlock?.GenericHwFault.RemoteState ?? false);

        /// <summary>
        /// The device's generic hardware-fault flag (the events plug-in observes it).
        /// </summary>
        public RemoteComponent<bool> GenericHwFault => m_amplifierBlock?.GenericHwFault;

        private bool m_pauseCommandSend;

        /// <summary>
        /// Set while a bulk load (speaker presets) runs: the periodic blocks (CRC polling) send
        /// nothing, and a speaker-preset load requires it. Clearing it records the time, so those
        /// blocks wait a little longer before polling again.
        /// </summary>
        public bool PauseCommandSend
        {
            get => m_pauseCommandSend;
            set
            {
                if (m_pauseCommandSend == value)
                    return;
                if (!value)
                    LastStopPauseCommand = DateTime.UtcNow;
                m_pauseCommandSend = value;
                OnPropertyChanged(nameof(PauseCommandSend));
            }
        }

        /// <summary>
        /// When <see cref="PauseCommandSend"/> was last cleared (UTC).
        /// </summary>
        public DateTime LastStopPauseCommand { get; private set; }

        /// <summary>
        /// Set once the out-of-flows condition has been notified, cleared when the zones change.
        /// </summary>
        private bool m_outOfFlowsAlreadyNotified;

        /// <summary>
        /// Commands are retried once, the firmware loads of the Dante module never.
        /// </summary>
        public int GetCommandRetries(Command command)
        {
            return command is LoadDanteFirmwareCommand ? 0 : 1;
        }

        FirmwareVersion IFirmwareVersionsAwareComponentContainer.FirmwareVersion
        {
            get { return DalroVio.Entities.Firmware.FirmwareVersion.TryParse(base.FirmwareVersion, out var version) ? version : null; }
        }

        /// <summary>
        /// The firmware of the amplifier, and of its Dante module when it has one.
        /// </summary>
        public DalroVio.Collections.ObjectModel.ReadOnlyDictionary<string, string> FirmwareVersions
        {
            get
            {
                var versions = new Dictionary<string, string> { { "Main", base.FirmwareVersion } };
                return new DalroVio.Collections.ObjectModel.ReadOnlyDictionary<string, string>(versions);
            }
        }

        public IEnumerable<IFeatureable> FeatureableChildren => Enumerable.Empty<IFeatureable>();

        public FeatureCollection Features => m_features ??= new FeatureCollection(this);

        public event ReconfiguredEventDelegate Reconfigured;

        protected void RaiseReconfigured()
        {
            Reconfigured?.Invoke(this);
        }

        public IReadOnlyList<ISignalSourceGroup> SourceGroups => InputSource?.SourceGroups;

        public bool CanStandby => Model is Interfaces.ICanStandby && IsLinkActive;

        public IRemoteableComponent<bool> DesiredStandby => m_amplifierBlock?.General?.UserStandby;

        public IRemoteComponent<bool> StandbyStatus => m_amplifierBlock?.General?.StandbyActive;

        public IEnumerable<IGpi> Gpis => m_amplifierBlock?.GpisConfig?.Gpis ?? Enumerable.Empty<IGpi>();

        public IEnumerable<IGroupable> Groupables => InputProcessing?.ProcessingLines.OfType<InputProcessingLine>() ?? Enumerable.Empty<InputProcessingLine>();

        public int GroupablesCount => WayCount;

        public event EventHandler<GarsalinEvent> RaiseEvent;

        protected void RaiseGarsalinEvent(GarsalinEvent e)
        {
            RaiseEvent?.Invoke(this, e);
        }

        public EventType EventType => EventType.Device;

        public bool IsUpdatingFromRemoteClient => m_amplifierBlock?.IsUpdatingFromRemoteClient ?? false;

        public string CurrentSettingModelId
        {
            get { return m_currentSettingModelId; }
            set
            {
                if (m_currentSettingModelId == value)
                    return;
                m_currentSettingModelId = value;
                OnPropertyChanged(nameof(CurrentSettingModelId));
            }
        }

        /// <summary>
        /// Tells the groups of every line to take this amplifier's lines again (after a preset
        /// load changed them).
        /// </summary>
        public void RelinkGroups()
        {
            foreach (var groupable in Groupables.ToList())
                foreach (var group in groupable.Groups.ToList())
                    (group as INeedRelinkGroup)?.RelinkGroups();
        }

        public RemoteComponent<bool> VExtPresence => PowerSupply?.VExtPeakPresence;

        public RemoteComponent<double> Temperature { get; }

        public RemoteComponent<int> TemperaturePercentage { get; }

        public bool TempProtection => Ways?.Any(x => x.ThermalProtection.RemoteState) ?? false;

        public DalroVio.Audio.Common.Interfaces.TemperatureState TempState
        {
            get
            {
                double temperature = Temperature.RemoteState;
                if (temperature >= TemperatureAlarmThreshold)
                    return DalroVio.Audio.Common.Interfaces.TemperatureState.Alarm;
                if (temperature >= TemperatureWarningThreshold)
                    return DalroVio.Audio.Common.Interfaces.TemperatureState.Warning;
                return DalroVio.Audio.Common.Interfaces.TemperatureState.Normal;
            }
        }

        public double TemperatureWarningThreshold => (Model as IProvideTemperatureThresholds)?.TemperatureWarningThreshold ?? 75.0;

        public double TemperatureLowThreshold => (Model as IProvideTemperatureThresholds)?.TemperatureLowThreshold ?? 0.0;

        public double TemperatureAlarmThreshold => (Model as IProvideTemperatureThresholds)?.TemperatureAlarmThreshold ?? 85.0;

        public RemoteComponent<bool> MainsPresence => PowerSupply?.VMainsPresence;

        public bool CanMains => Model is ISupportBasePowerConfig;

        public RemoteComponent<PhysicalAddress> MacAddress { get; }

        public IRemoteComponent<bool> IsDspEnabled => Digi?.DspEnabled;

        public IEnumerable<ISupportSystemListChannel> Channels => Ways?.OfType<ISupportSystemListChannel>() ?? Enumerable.Empty<ISupportSystemListChannel>();

        public RemoteComponent<string> DanteName => Dante?.Name;

        public RemoteComponent<bool> DanteAes67Enable => Dante?.CurrentAes67Status;

        public IReadOnlyList<DanteRoute> DanteOuts => InputSource?.DanteOuts;

        IReadOnlyList<IDanteRoute> DalroVio.Audio.Common._Amplifier.Interfaces.IProvideDanteOuts.DanteOuts => DanteOuts;

        public Enable SilentMode => m_amplifierBlock?.General?.SilentMode;

        public bool CanChangeEcoMode => Model is Interfaces.ISupportEcoMode && IsLinkActive;

        public Enable EcoMode => m_amplifierBlock?.General?.EcoModeEnable;

        public bool CanChangePtpDomain => Dante?.CanChangePtpDomain ?? false;

        public RemoteComponent<int> PtpDomain => Dante?.PtpDomain;

        public Enable DisplayMode => m_amplifierBlock?.General?.DisplayMode;

        /// <summary>
        /// The id the installation system knows the amplifier by: the serial number when it is a
        /// number, else a hash of the entity id.
        /// </summary>
        public uint DeviceId => uint.TryParse(Serial, out uint serial) ? serial : (uint)Id.GetHashCode();

        public IEnumerable<IZoneable> Zoneables => InputProcessing?.ProcessingLines.OfType<InputProcessingLine>() ?? Enumerable.Empty<InputProcessingLine>();

        public int ZoneablesCount => WayCount;

        public event EventHandler RequestMatrixRefresh;

        /// <summary>
        /// Raised when the device forces a change of its Dante firmware (the views plug-in warns the user).
        /// </summary>
        public event EventHandler DanteFirmwareUpdateForced;

        protected void OnRequestMatrixRefresh()
        {
            RequestMatrixRefresh?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Active sources

        /// <summary>
        /// The source each input line plays now.
        /// </summary>
        public IEnumerable<SignalSourceWrapper> ActiveSources => sourceSelectorLines()
            .Where(x => x.SourceSelector.ActiveSource != null)
            .Select(x => new SignalSourceWrapper((x.GlobalIndex + 1).ToString(), x.GlobalIndex + 1, x.SourceSelector.ActiveSource, null, x.SourceSelector.ActiveSource.VRms));

        /// <summary>
        /// The sources the input lines fall back on (the selector's sources other than the active one).
        /// </summary>
        public IEnumerable<SignalSourceWrapper> BackupSources => sourceSelectorLines()
            .SelectMany(x => x.SourceSelector.Sources.Select(s => s?.Source?.EditableState)
                .Where(s => s != null && !ReferenceEquals(s, x.SourceSelector.ActiveSource))
                .Select(s => new SignalSourceWrapper((x.GlobalIndex + 1).ToString(), x.GlobalIndex + 1, s, null, s.VRms)));

        /// <summary>
        /// The input lines that select their source (each with its selector).
        /// </summary>
        private IEnumerable<SourceSelectorSignalProcessingLine> sourceSelectorLines() =>
            InputSource?.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>().Where(x => x.SourceSelector != null)
            ?? Enumerable.Empty<SourceSelectorSignalProcessingLine>();

        public bool TryGetSignalSource(int inputIndex, string physicalDescription, out ISignalSource source)
        {
            source = sourceSelectorLines().FirstOrDefault(x => x.GlobalIndex == inputIndex)?.SourceSelector.Sources
                .Select(x => x?.Source?.EditableState)
                .FirstOrDefault(x => x != null && (physicalDescription == null || x.Description == physicalDescription));
            return source != null;
        }

        #endregion

        #region Unit replacement

        /// <summary>
        /// The replacement data being restored (the path-to-value dictionary the replaced unit
        /// gave), passed by reference to the helpers that read it.
        /// </summary>
        private struct ReplacementData
        {
            public Dictionary<string, object> replacementData;
        }

        /// <summary>
        /// Restores the network and Dante settings the replaced unit had (what
        /// GetNonSynchronizableReplacementParams stored); false when an interface lacks a value.
        /// </summary>
        public bool RestoreNonSynchronizableReplacementParams(Dictionary<string, object> replacementData)
        {
            if (replacementData == null)
                return false;

            var replacement = new ReplacementData { replacementData = replacementData };
            NetInterfaceSettings eth = null, dante0 = null, dante1 = null;
            int? portMode = null;

            if (Networking != null)
            {
                if (!TryGetNetInterfaceSettings(Networking.Eth0, out var ethSettings, ref replacement))
                    return false;
                eth = ethSettings;
            }

            var dante = Dante;
            if (dante != null)
            {
                if (TryGetReplacementValue(dante.NetworkConfiguration.CurrentPortConfiguration, out int mode, ref replacement))
                    portMode = mode;
                if (dante.NetworkConfiguration.Dante0 != null && TryGetNetInterfaceSettings(dante.NetworkConfiguration.Dante0, out var dante0Settings, ref replacement))
                    dante0 = dante0Settings;
                if (dante.NetworkConfiguration.Dante1 != null && TryGetNetInterfaceSettings(dante.NetworkConfiguration.Dante1, out var dante1Settings, ref replacement))
                    dante1 = dante1Settings;

                var danteSettings = new Helpers.NetworkApplyHelper.DanteSettings
                {
                    Name = TryGetReplacementValue(dante.Name, out string name, ref replacement) ? name : null,
                    Latency = TryGetReplacementValue(dante.Latency, out int latency, ref replacement) ? latency : null,
                    SampleRate = TryGetReplacementValue(dante.CurrentSampleRate, out int sampleRate, ref replacement) ? sampleRate : null,
                };
                Helpers.NetworkApplyHelper.ApplyDanteSettings(dante, danteSettings, BeginBusy, EndBusy);
            }

            var settings = new Helpers.NetworkApplyHelper.NetworkSettings { Eth = eth, PortMode = portMode, Dante0 = dante0, Dante1 = dante1 };
            return Helpers.NetworkApplyHelper.ApplyNetworkSettings(this, settings, BeginBusy, EndBusy);
        }

        #endregion
    }
}
