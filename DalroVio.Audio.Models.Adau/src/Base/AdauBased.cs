using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DalroVio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.Adau.DigiModDspL;
using DalroVio.Audio.Models.Adau.Ipal;
using DalroVio.Audio.Models.Adau.LiteMod;
using DalroVio.Audio.Models.Adau.MDrive;
using DalroVio.Audio.Models.Adau.MiniMod;
using DalroVio.Audio.Models.Adau.MSeries;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Events.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using DalroVio.Network;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyChangingEventArgs = System.ComponentModel.PropertyChangingEventArgs;
#if IOS
using OperationCanceledException = System.Threading.Tasks.TaskCanceledException;
#endif
using Constants = DalroVio.Audio.Entities.Presets.Constants;

namespace DalroVio.Audio.Models.Adau.Base
{
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    public partial class AdauBased : SynchronizableEntity, IFeatureable, ICheckCanPaste, IReconfigurableEntity, ISupportStandby, IProvideMainsPresence, IPresetManageable, ISupportPresetLock, IRackableEntity, IProvideViewModelGroupId, IProvideEventSourceType, IProvideWsMutes, IProvideVExtPresence, IProvideNetworkConfig, IProvideNetworkApplying, ISupportTuneSystemTest, IProvideMainMute, IProvideWaysCount, ISupportBaseStatusValidation, IProvideMainGains, IProvideMainDelays, IProvideMainPolarity, IProvideTemperature, IProvideTemperatureThresholds, IProvideDelayOnLoadingPreset, IHaveAudioProcessing
    {
        #region Static Members

        internal static readonly ThreadSafeDictionary<double, NumericalChangeableStateDetails> m_OutputDelayTable = new ThreadSafeDictionary<double, NumericalChangeableStateDetails>();
        internal static readonly ThreadSafeDictionary<double, NumericalChangeableStateDetails> m_InputDelayTable = new ThreadSafeDictionary<double, NumericalChangeableStateDetails>();
        private static SilentRealignMode m_RealignMode = SilentRealignMode.OnDemand;

        private static readonly TimeSpan m_SlowGatherDelay = TimeSpan.FromSeconds(5.0);
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(200.0);

        /// <summary>
        /// Use SilentRealignMode.OnDemand as default for the adau devices
        /// or set it direct depending the clients discretion, this will only modify the realignment mode for adau devices
        /// </summary>
        public static SilentRealignMode RealignMode
        {
            get => m_RealignMode;
            internal set => m_RealignMode = value;
        }
        #endregion

        #region Fields

        private readonly ThreadSafeList<LineMutesComponentsWrapper> m_mainMutes;
        private readonly ThreadSafeList<MuteComponentWrapper> m_tuneSystemTestMutes;
        private readonly ThreadSafeList<GainComponentWrapper> m_mainGains;
        private readonly ThreadSafeList<DelayComponentWrapper> m_mainDelays;
        private readonly ThreadSafeList<PolarityComponentWrapper> m_mainPolarities;
        private bool m_isRacked;
        private SimpleObservableCollection<RecordedEvent> m_RecordedEvents;
        private bool m_VExtState;
        private bool isRealigningOnOffRemoteState;
        private IPAddress m_hypotheticalIP;
        private bool m_isApplyingNetwork;
        private IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> m_availablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>();

        #endregion

        #region Constructors & Destructor

        public AdauBased(AdauBasedModel model, Guid? id, IEnumerable<AdauBasedConfig> architectures)
            : base(model, id, null)
        {
            m_mainMutes = new ThreadSafeList<LineMutesComponentsWrapper>();
            m_tuneSystemTestMutes = new ThreadSafeList<MuteComponentWrapper>();
            m_mainGains = new ThreadSafeList<GainComponentWrapper>();
            m_mainDelays = new ThreadSafeList<DelayComponentWrapper>();
            m_mainPolarities = new ThreadSafeList<PolarityComponentWrapper>();

            Lantronix = new Lantronix();

            if (architectures is null)
            {
                throw new ArgumentNullException(nameof(architectures));
            }

            var modules = ModulesGenerator(architectures);
            if (modules is null || modules.Length == 0)
            {
                throw new InvalidOperationException("At least one module has to be provided");
            }

            for (var i = 0; i < modules.Length; i++)
            {
                if (modules[i] is null)
                {
                    throw new ArgumentNullException($"{nameof(modules)}[{i}]");
                }
            }

            Modules = modules;

            foreach (var module in Modules)
            {
                module.InputEqualizers.CollectionChanged -= InputEqualizers_CollectionChanged;
                module.InputEqualizers.CollectionChanged += InputEqualizers_CollectionChanged;
            }

            foreach (var module in Modules)
            {
                module.PropertyChanged -= adauBasedModule_PropertyChanged;
                module.PropertyChanged += adauBasedModule_PropertyChanged;
            }

            IsPresetMgmtRunning = new ThreadSafe<bool>(false);

            Features = new FeatureCollection(this);

            Initialize();
            InitializeComponents();

            InitializeChildren();

            RegisterOperations();

            SetSilentRealignMode(m_RealignMode);

            Modules[0].OnOff.PropertyChanged += OnOff_PropertyChanged;
            Modules[0].VExtState.PropertyChanged += OnVExtStatePropertyChanged;

            foreach (var module in modules)
            {
                module.ActivePresetName.PropertyChanged += ActivePresetName_PropertyChanged;
                module.Reconfigured += OnModuleReconfigured;
            }
            PropertyChanged += OnAdauBasedPropertyChanged;
            SupportLinking = false;

            initializeComponentsWrappers();

            foreach (var module in Modules)
            {
                module.Temperature.PropertyChanged += ModuleTemperature_PropertyChanged;
            }

            Lantronix.PropertyChanged += lantronix_PropertyChanged;
            Lantronix.AddressingMode.PropertyChanged += addressingMode_PropertyChanged;

            UpdateAvailablePortProtocols();
        }

        #endregion

        #region Initializations

        private AdauBasedModule[] ModulesGenerator(IEnumerable<AdauBasedConfig> architectures)
        {
            return architectures.Select(architecture => new AdauBasedModule(architecture)).ToArray();
        }

        private void Initialize()
        {
            m_RecordedEvents = new SimpleObservableCollection<RecordedEvent>();
            RecordedEvents = m_RecordedEvents.AsReadOnlyObservable();
        }

        #endregion

        #region IEntity Members

        public static bool CanInvokeGetStatus(Command command, ICommandProducer producer)
        {
            var adauBased = producer as AdauBased;
            return adauBased != null && !adauBased.IsInitializing && !adauBased.IsRealigning && adauBased.CanInvokeCommands();
        }

        public static bool CanInvokeGetMeters(Command command, ICommandProducer producer)
        {
            var adauBased = producer as AdauBased;
            return adauBased != null && !adauBased.IsInitializing && !adauBased.IsRealigning && adauBased.CanInvokeCommands();
        }

        public static bool CanInvokeGetPowerSupplyStatus(Command command, ICommandProducer producer)
        {
            var adauBased = producer as AdauBased;
            return adauBased != null && !adauBased.IsInitializing && !adauBased.IsRealigning && adauBased.CanInvokeCommands();
        }

        public static bool AvoidProbeDuringPresetMgmt(IEntity entity, bool probe)
        {
            if (entity is AdauBased adauBased)
            {
                return probe && !adauBased.IsPresetMgmtRunning.Value;
            }
            return probe;
        }

        internal void _ReportDesynchronization(string description, object localValue, object remoteValue)
        {
            ReportDesynchronization(description, localValue, remoteValue);
        }
        #endregion

        #region RemoteableEntity implementation

        protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            var dspModel = (IComponentAwareEntityModel)Model;
            return new RemoteableComponent.WithCommand<string>(this,
                                               dspModel.GetStateDetails<StateDetails<string>>(DeviceNameStateDescriptor.Instance),
                                               SetDeviceNameHandler);

            void SetDeviceNameHandler(string value)
            {
                InvokeCommand(new SetDeviceNameCommand(value), m_InvokeDelay);
            }
        }
        #endregion

        #region IEntityContainer Members

        protected override void InitializeComponents()
        {
            base.InitializeComponents();


            var dspModel = (IComponentAwareEntityModel)Model;
            Lantronix._Initialize(this);

            OnOff = new RemoteableComponent.WithCommand<bool>(this,
                                                              dspModel.GetStateDetails<BooleanStateDetails>(OnOffSoftwareStateDescriptor.Instance),
                                                              OnResynchronizeOnOff)
            { Serializable = false };

            OnOff.EditableState = true;
            OnOff.UpdateRemoteState(true);
            OnOff.PropertyChanging += OnOnOffPropertyChanging;

            CurrentPresetModified = new RemoteComponent<bool>(this, dspModel.GetStateDetails<BooleanStateDetails>(CurrentPresetModifiedStateDescriptor.Instance), null);

            RemoteableName.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

            Temperature = new RemoteComponent<double>(this,
                                                      dspModel.GetStateDetails<NumericalStateDetails>(ModuleTemperatureStateDescriptor.Instance),
                                                      nameof(Temperature));
            TemperaturePercentage = new RemoteComponent<int>(this,
                                                             new RangedStateDetails<int>(-1, -1, 1000),
                                                             nameof(TemperaturePercentage));
        }

        #endregion

        #region Methods Generic Commands for GUI/SDK

        public void InvalidateActivePresetData(uint moduleIndex)
        {
            if (moduleIndex < Modules.Count())
            {
                Modules[moduleIndex].ActivePresetData.InvalidateRemoteState();
            }
        }

        /// <summary>
        /// Pauses the current communication link. The preset list will be dropped.
        /// </summary>
        public override void PauseCommunicationLink()
        {
            IsPresetMgmtRunning.Value = true;
            base.PauseCommunicationLink();
        }

        /// <summary>
        /// Resumes the current link. A preset list will be downloaded.
        /// </summary>
        /// <param name="ignoreNextDesynchronization"></param>
        /// <param name="initialize"></param>
        public override void ResumeCommunicationLink(bool ignoreNextDesynchronization, bool initialize = true)
        {
            IsPresetMgmtRunning.Value = false;
            base.ResumeCommunicationLink(ignoreNextDesynchronization, initialize);
        }
        #endregion

        #region IHaveChildren Members

        protected virtual void InitializeChildren()
        {
            for (var i = 0; i < Modules.Length; i++)
            {
                Modules[i]._Initialize(this, i);
            }
            RaiseChildrenReady();
        }

        public void RaiseChildrenReady()
        {
            ChildrenReady?.Invoke(this, new EventArgs());
        }

        public event EventHandler ChildrenReady;

        public event EventHandler SynchronizationForcedDueToLocking;

        #endregion

        #region IAlarmManagedEntity Members

        public override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            foreach (var module in Modules)
            {
                yield return
                    new AlarmSentry(module.TempProtection,
                                    f =>
                                        f switch
                                        {
                                            TempProtection.TempThresholdReacheLowPercentage => AlarmSeverity.Warning,
                                            TempProtection.TempThresholdReacheHighPercentage => AlarmSeverity.Warning,
                                            TempProtection.Alarm => AlarmSeverity.Alarm,
                                            _ => AlarmSeverity.None
                                        },
                                    LocalizationManager.GetResource<string>(AudioCommonTextKeys.Temperature));

                foreach (var channelMeter in module.Channels.OfType<AdauBasedChannelMeter>())
                {
                    yield return
                        new AlarmSentry(channelMeter.Protection,
                                        f =>
                                            (ChannelProtection)f == 0 ? AlarmSeverity.None : AlarmSeverity.Alarm,
                                        LocalizationManager.GetResource<string>(AudioCommonTextKeys.Protection));
                }
            }
        }
        #endregion

        #region IRemoteableEntity Members

        protected override void OnLinkDown()
        {
            base.OnLinkDown();
            foreach (var module in Modules)
            {
                module._OnLinkDown();
            }
        }

        protected override void OnForceSynchronizeFromRemote(bool forcedDueLocking = false)
        {
            base.OnForceSynchronizeFromRemote(false);
            if (forcedDueLocking)
            {
                SynchronizationForcedDueToLocking?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indexed commands checks for modules
        /// </summary>
        /// <param name="command"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public override bool CanInvokeCommand(Command command, out string reason)
        {
            if (command is BaseCommand baseCommand && baseCommand.ModuleId >= Modules.Count())
            {
                reason = "Invalid module id";
                return false;
            }
            return base.CanInvokeCommand(command, out reason);
        }

        protected virtual void RegisterOperations()
        {
            Register(typeof(ReportReject), ReportRejectOperationHandler);
            Register(typeof(ReportAccept), ReportAcceptOperationHandler);
            Register(typeof(AggregatedOperation), AggregatedOperationHandler);
            Register(typeof(UpdateDeviceStatusOperation), UpdateDeviceStatusOperationHandler);
            Register(typeof(UpdateMuteSwOperation), UpdateMuteSwOperationHandler);
            Register(typeof(UpdateVUMeterOperation), UpdateVUMeterOperationHandler);
            Register(typeof(UpdateFirmwareInfoOperation), UpdateFirmwareInfoOperationHandler);
            Register(typeof(UpdateDeviceInfoOperation), UpdateDeviceInfoOperationHandler);
            Register(typeof(UpdateDiscoveryInfoOperation), UpdateDiscoveryInfoOperationHandler);
            Register(typeof(UpdateCurrentPresetNameOperation), UpdateCurrentPresetNameOperationHandler);
            Register(typeof(UpdateCurrentPresetIdOperation), UpdateCurrentPresetIdOperationHandler);
            Register(typeof(UpdateAllUiParameters), UpdateAllUiParametersOperationHandler);
            Register(typeof(UpdateLockingParametersOperation), UpdateLockingParametersOperationHandler);
            Register(typeof(UpdateDeviceNameOperation), UpdateNameOperationHandler);
            Register(typeof(UpdatePowerSupplyStatusOperation), UpdatePowerSupplyStatusOperationHandler);
            Register(typeof(GetSlotLockingOperation), GetSlotLockingOperationHandler);
            Register(typeof(UpdateCurrentPresetAvailabilityTableOperation), UpdateCurrentPresetAvailabilityTableOperationHandler);
        }
        private bool UpdateDiscoveryInfoOperationHandler(Operation operation)
        {
            if (operation is UpdateDiscoveryInfoOperation)
            {
                SupportLinking = true;
                return true;
            }
            return false;
        }
        private bool UpdateCurrentPresetIdOperationHandler(Operation operation)
        {
            if (operation is UpdateCurrentPresetIdOperation updateLoadOperation)
            {
                Modules[updateLoadOperation.ModuleId].ActivePreset.UpdateRemoteState(updateLoadOperation.CurrentPreset);
                if (Modules[updateLoadOperation.ModuleId].AreChannelsLinked)
                {
                    Modules[updateLoadOperation.ModuleId].SetChannelsLinkedState(false);
                    Modules[updateLoadOperation.ModuleId].SetChannelsLinkedState(true);
                }
                return true;
            }
            return false;
        }
        private ushort m_SlotLockingCode = 1;
        private bool GetSlotLockingOperationHandler(Operation operation)
        {
            var opCast = (GetSlotLockingOperation)operation;

            m_SlotLockingCode = opCast.PasswordCode;
            for (int i = 0; i < 16; i++)
            {
                var decimalValue = (int)Math.Pow(2, i);
                m_SlotLockingInfo[i] = (opCast.LockingData & decimalValue) == decimalValue;
            }
           
            return true;
        }
        private bool UpdateNameOperationHandler(Operation operation)
        {
            UpdateDeviceNameOperation upNameOp = (UpdateDeviceNameOperation)operation;
            if (String.IsNullOrEmpty(upNameOp.Name))
            {
                RemoteableName.EditableState = Name;
            }
            else
            {
                RemoteableName.UpdateRemoteState(upNameOp.Name);
            }
            return true;
        }

        internal bool IsNotInitializing()
        {
            return !IsInitializing;
        }

        internal bool UpdateAllUiParametersOperationHandler(Operation operation)
        {
            UpdateAllUiParameters updateAllUiParameters = (UpdateAllUiParameters)operation;
            AdauBasedModule module = Modules[updateAllUiParameters.ModuleId];
            module.UiParametersData.InvalidateRemoteState();
            module.UiParametersData.UpdateRemoteState(updateAllUiParameters.Parameters);
            return true;
        }

        public bool UpdateDeviceStatusOperationHandler(Operation operation)
        {
            var updOp = (UpdateDeviceStatusOperation)operation;
            var cmd = (BaseCommand)operation.Command;
            if (updOp != null && cmd != null && cmd.ModuleId < Modules.Length && IsNotInitializing())
            {
                Modules[cmd.ModuleId].UpdateDeviceStatusOperationHandler(updOp);
                return true;
            }

            return false;
        }
        private bool UpdatePowerSupplyStatusOperationHandler(Operation operation)
        {
            var upOp = (UpdatePowerSupplyStatusOperation)operation;
            var cmd = (BaseCommand)operation.Command;
            if (upOp != null && cmd != null && cmd.ModuleId < Modules.Length && IsNotInitializing())
            {
                Modules[cmd.ModuleId].UpdateUpdatePowerSupplyStatusOperationHandler(upOp);
                OnOff.EditableState = upOp.IsPowerOn;
                OnOff.UpdateRemoteState(upOp.IsPowerOn);
                return true;
            }
            return false;
        }

        private bool UpdateDeviceInfoOperationHandler(Operation operation)
        {
            var updOp = (UpdateDeviceInfoOperation)operation;
            if (updOp != null)
            {
                PresetLoadProtection = updOp.PresetLoadProtection;
                if (Serial == null)
                {
                    SetSerial(updOp.Serial);
                }

                return true;
            }

            return false;
        }

        private bool UpdateFirmwareInfoOperationHandler(Operation operation)
        {
            var updOp = (UpdateFirmwareInfoOperation)operation;
            var cmd = (BaseCommand)operation.Command;
            if (updOp != null && cmd != null && cmd.ModuleId < Modules.Length)
            {
                Modules[cmd.ModuleId].UpdateUpdateFirmwareInfoOperationHandler(updOp);
                if ((cmd.ModuleId == 0) && FirmwareVersion is not null)
                {
                    var fwString = AdauHelper.DecodeFirmwareString(updOp.FirmwareInfo.Trim('\0'));
                    UpdateFirmwareVersion(fwString);
                }

                return true;
            }

            return false;
        }

        private bool UpdateMuteSwOperationHandler(Operation operation)
        {
            var updOp = (UpdateMuteSwOperation)operation;
            var cmd = (BaseCommand)operation.Command;
            if (updOp != null && cmd != null && cmd.ModuleId < Modules.Length)
            {
                Modules[cmd.ModuleId].UpdateMuteSwOperationHandler(updOp);
                return true;
            }

            return false;
        }

        private bool UpdateVUMeterOperationHandler(Operation operation)
        {
            var updOp = (UpdateVUMeterOperation)operation;
            var cmd = (BaseCommand)operation.Command;
            if (updOp != null && cmd != null && cmd.ModuleId < Modules.Length && IsNotInitializing())
            {
                Modules[cmd.ModuleId].UpdateVUMeterOperationHandler(updOp);
                return true;
            }

            return false;
        }
        public bool UpdateCurrentPresetNameOperationHandler(Operation operation)
        {
            var updOp = (UpdateCurrentPresetNameOperation)operation;
            Modules[updOp.ModuleId].ActivePresetName.UpdateRemoteState(updOp.PresetName);
            OnPropertyChanged("CurrentPresetName");
            return true;
        }
        private bool UpdateLockingParametersOperationHandler(Operation operation)
        {
            var updOp = (UpdateLockingParametersOperation)operation;
            if (updOp is not null)
            {
                Modules[updOp.ModuleId].UpdateLockingSettings(updOp.Locking);
                return true;
            }
            return false;
        }
        #endregion

        #region Container Management

        protected override string GetContainerName()
        {
            return "Components";
        }

        protected override string GetContainerDescription()
        {
            return "ActiveLoudSpeaker";
        }

        protected override void OnUnlinked()
        {
            base.OnUnlinked();
            OnOff.InvalidateRemoteState();
            m_RecordedEvents.Clear();
            Lantronix.Exit();
        }
        protected override void OnLinkUp()
        {
            base.OnLinkUp();
            if (CommunicationId != null)
            {
                var commTag = CommunicationId;
                if (CommunicationId.Contains("_"))
                {
                    commTag = commTag.Split('_')[0];
                    commTag = commTag.Substring(0, commTag.IndexOf(":"));
                    Lantronix.Enter();
                    Lantronix.Refresh(commTag);
                }
            }
        }

        protected override void DisposeComponents()
        {
            foreach (var f in Features)
            {
                f.Dispose();
            }
            try
            {
                disposeComponentsWrappers();
            }
            catch (Exception)
            {
            }

            Lantronix.PropertyChanged -= lantronix_PropertyChanged;
            Lantronix.AddressingMode.PropertyChanged -= addressingMode_PropertyChanged;
            Lantronix.Dispose();

            if (Modules != null)
            {
                foreach (var module in Modules)
                {
                    module.Temperature.PropertyChanged -= ModuleTemperature_PropertyChanged;
                    module.InputEqualizers.CollectionChanged -= InputEqualizers_CollectionChanged;
                    module.PropertyChanged -= adauBasedModule_PropertyChanged;
                }
            }

            base.DisposeComponents();
        }

        public bool IsWIZnetDevice()
        {
            return ((AdauBasedModel)Model).DspType == DspType.Wiznet && CommunicationAddress.AddressType == CommunicationAddressType.IP;
        }
        #endregion

        #region Command Generators


        /// <summary>
        /// Gets an aggregated command that is sent when the device is initialized.  Retrieves interface data like the device name, common ad all parameters for the amp module, and any channel specific data.
        /// </summary>
        /// <returns></returns>
        protected override Command GetInitializationCommand()
        {
            return new AggregatedCommand(GetInitializationSubCommands().ToArray());
        }

        protected override Command GetRealignCommand()
        {
            var commands = GetRealignSubCommands().ToArray();

            // if only one command, we don't need aggregation!
            if (commands.Length == 1)
            {
                return commands[0];
            }

            var aggrCommand = new AggregatedCommand(commands) { OverrideInnerCommandFlags = true };

            return aggrCommand;
        }

        /// <summary>
        /// Gets an enumerable collection of the commands that are sent when the device is initialized.  Retrieves interface data like the device name, common ad all parameters for the amp module, and any channel specific data.
        /// </summary>
        /// <returns></returns>
        protected virtual IEnumerable<Command> GetInitializationSubCommands()
        {
            yield return new GetDeviceNameCommand();
            yield return new GetDeviceInfoCommand();
            yield return new GetSlotLockingCommand();

            foreach (var module in Modules)
            {
                yield return new GetCurrentPresetCommand((UInt32)module.Index);
                yield return new GetFirmwareInfoCommand((UInt32)module.Index);
                yield return new GetMuteCommand((UInt32)module.Index);
                yield return new GetCurrentPresetIdCommand((UInt32)module.Index);
            }
            foreach (var module in Modules)
            {
                yield return new GetAllUiParameters((UInt32)module.Index);
            }

            yield break;
        }

        private IEnumerable<Command> GetRealignSubCommands()
        {
            var commands = new List<Command>();

            //Set the device name
            commands.Add(new SetDeviceNameCommand(RemoteableName.EditableState));

            //Get all the parameters for the Module
            commands.AddRange(Modules.SelectMany(x => x._GetRealignSubCommands()));

            //Set power status
            if (VExtState)
            {
                commands.Add(new SetPowerSupplyStatusCommand(0, OnOff.EditableState));
            }

            commands.Add(new GetDeviceNameCommand());
            return commands;
        }

        #endregion

        #region Result Operation Validators

        /// <summary>
        /// Validate that the response to the InitializeCommand is successful
        /// </summary>
        /// <returns></returns>
        protected override bool ValidateInitializeCommandResult(Operation operation)
        {
            return !((AggregatedOperation)operation).Contains<ReportReject>();
        }

        /// <summary>
        /// Validate that the response to the RealignCommand is successful
        /// </summary>
        /// <returns></returns>
        protected override bool ValidateRealignCommandResult(Operation operation)
        {
            return !((AggregatedOperation)operation).Contains<ReportReject>();
        }
        #endregion

        #region IContainer<IComponentContainer> Members

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            foreach (var i in Modules)
            {
                yield return i;
            }
            if (this is OttoCanali.OttoCanaliAmp ccv)
            {
                foreach (var p in ccv.GpioControllers)
                {
                    yield return p;
                }
            }
        }

        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var c in GetBaseComponents())
            {
                yield return c;
            }
            yield return CurrentPresetModified;
        }
        #endregion

        #region Command and Operation Handlers

        private bool AggregatedOperationHandler(Operation operation)
        {
            var op = (AggregatedOperation)operation;
            var result = true;

            if (operation.Command is SetActivePresetAndReadPresetDataCommand)
            {
                var updateCommands = op.GetAllSubOperations(true).OfType<UpdatePresetDataOperation>().ToArray();
                ManageUpdatePresetDataOperation(updateCommands);
            }
            else if (IsInitializationCommand(operation.Command) || IsRealignCommand(operation.Command))
            {
                foreach (var subOperation in op.Operations)
                {
                    if (subOperation.Command is ReadPresetFromDeviceCommand)
                    {
                        var updateCommands = ((AggregatedOperation)subOperation).GetAllSubOperations(true).OfType<UpdatePresetDataOperation>().ToArray();
                        ManageUpdatePresetDataOperation(updateCommands);
                    }
                    else
                    {
                        var res = Execute(subOperation);
                        if (res is not null)
                        {
                            result &= res.Value;
                        }
                    }
                }
            }
            else
            {
                var onOUres = OnOperationUnhandled(operation);
                result = onOUres != null && onOUres.Value;
            }

            return result;
        }

        public void ManageUpdatePresetDataOperation(Operation[] operations)
        {
            var casted = operations.FirstOrDefault() as UpdatePresetDataOperation;

            if (casted == null)
            {
                return;
            }
            
            var moduleIndex = casted.ModuleId;
            lock (Modules[moduleIndex].ActivePresetData)
            {
                var resultingPresetEntry = new List<byte>();
                foreach (var subOperation in operations)
                {
                    if (subOperation is not UpdatePresetDataOperation updateOperation)
                    {
                        return;
                    }

                    updateOperation.Result.Handled = true;
                    updateOperation.Result.Result = true;

                    resultingPresetEntry.AddRange(updateOperation.PresetEntry);
                }

                if (!PresetEntry.ValidatePresetData(resultingPresetEntry.ToArray()))
                {
                    LogManager.WriteError("Preset binary received from device [" + Name + "] module [" + moduleIndex + "] is corrupt.");
                    ForceInitialization(0);
                    return;
                }

                Modules[moduleIndex].ActivePresetData.InvalidateRemoteState();
                Modules[moduleIndex].ActivePresetData.UpdateRemoteState(resultingPresetEntry.ToArray());
            }
        }
        private bool ReportRejectOperationHandler(Operation operation)
        {
            var op = (ReportReject)operation;
            if (OnReportRejectOperation(op))
            {
                var result = false;
                foreach (var module in Modules)
                {
                    result |= module._ReportRejectOperationHandler(op);
                }

                return result;
            }
            return false;
        }

        private bool OnReportRejectOperation(ReportReject operation)
        {
            return true;
        }

        private bool ReportAcceptOperationHandler(Operation operation)
        {
            var op = (ReportAccept)operation;
            return OnReportAcceptOperation(op);
        }

        private bool OnReportAcceptOperation(ReportAccept operation)
        {
            if (operation.Command is SetActivePresetCommand ||
                operation.Command is SetActivePresetAndReadPresetDataCommand ||
                operation.Command is AggregatedCommand)
            {
                PauseCommunicationLink();
                ResumeCommunicationLink(true);
            }
            return true;
        }

        public override int CompareTo(object obj)
        {
            var sameAsDevice = false;
            if (obj is Pair<IEntity, AudioSystemStatusEntity> deviceStatusPair)
            {
                var status = deviceStatusPair.Second;
                foreach (var thisModule in Modules)
                {
                    var keyComponent = "Module" + thisModule.IndexforUser + "Components";
                    var child = status.ChildrenStatus.Find(bs => bs.Id.Equals(keyComponent));
                    if (child != null && child.Registry.TryGetValue("architecture", out var value))
                    {
                        if (thisModule.Architecture != (AdauBasedConfig)value)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }

                var targetDevice = deviceStatusPair.First as AdauBased;
                if (targetDevice != null)
                {
                    sameAsDevice = Modules.Count() == targetDevice.Modules.Count();

                    if (sameAsDevice)
                    {
                        foreach (var thisModule in Modules)
                        {
                            var otherModule = targetDevice.Modules[thisModule.Index];
                            sameAsDevice = thisModule.Architecture == otherModule.Architecture;
                            sameAsDevice &= thisModule.MonoMix.Exist == otherModule.MonoMix.Exist;

                            if (sameAsDevice)
                            {
                                foreach (var inputEqualizer in thisModule.InputEqualizers)
                                {
                                    var otherInputEqualizer = otherModule.InputEqualizers[inputEqualizer.Index];

                                    sameAsDevice = inputEqualizer.Layer.Filters.Count() ==
                                                  otherInputEqualizer.Layer.Filters.Count();
                                    sameAsDevice &= inputEqualizer.Delay.Exist == otherInputEqualizer.Delay.Exist;
                                    sameAsDevice &= inputEqualizer.Mute.Exist == otherInputEqualizer.Mute.Exist;
                                    sameAsDevice &= inputEqualizer.Gain.Exist == otherInputEqualizer.Gain.Exist;

                                    if (!sameAsDevice)
                                    {
                                        break;
                                    }
                                }

                                if (sameAsDevice)
                                {
                                    foreach (var channel in thisModule.Channels)
                                    {
                                        var otherChannel = otherModule.Channels[channel.Index];

                                        sameAsDevice = channel.OutputEqualizer.Layer.Filters.Count() ==
                                                      otherChannel.OutputEqualizer.Layer.Filters.Count();
                                        sameAsDevice &=
                                            channel.OutputEqualizer.Delay.Exist == otherChannel.OutputEqualizer.Delay.Exist;
                                        sameAsDevice &=
                                            channel.OutputEqualizer.Mute.Exist == otherChannel.OutputEqualizer.Mute.Exist;
                                        sameAsDevice &=
                                            channel.OutputEqualizer.Gain.Exist == otherChannel.OutputEqualizer.Gain.Exist;
                                        sameAsDevice &=
                                            channel.PeakLimiter.Exist == otherChannel.PeakLimiter.Exist;
                                        sameAsDevice &=
                                         channel.RMSLimiter.Exist == otherChannel.RMSLimiter.Exist;

                                        if (!sameAsDevice)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            if (!sameAsDevice)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            if (!sameAsDevice)
            {
                return -1;
            }

            return 0;
        }
        public int GetMaxNumberOfPresetsForMemoryType(MemoryTypeEnum? memoryType)
        {
            var memoryTypesList = !memoryType.HasValue
                                    ? new List<IMemorySlot>(MemorySlots)
                                    : MemorySlots
                                        .Where(m => m.MemoryType == memoryType)
                                        .ToList();

            return memoryTypesList.Max(x => x.NumberOfPresets);

        }
        #endregion

        #region IDspEntity<AdauMemorySlot> Members

        /// <summary>
        /// Gets the memory slots of the device itself
        /// </summary>
        public virtual IMemorySlot[] MemorySlots
        {
            get
            {
                var memorySlots = new List<IMemorySlot>();
                memorySlots.AddRange(Model.DeviceFamily.MemorySlots);

                if (Modules is not null && Modules.Length > 0)
                {
                    foreach (var module in Modules)
                    {
                        memorySlots.AddRange(module.MemorySlots);
                    }
                }

                return memorySlots.ToArray();
            }
        }

        #endregion

        #region Components
        #region Public Properties

        public bool[] SlotLockingInfo { get => m_SlotLockingInfo; }
        public ushort SlotLockingCode { get => m_SlotLockingCode; }

        #region Settings
        public bool SupportLinking { get; set; }
        public string CurrentPresetName
        {
            get
            {
                string currentPresetName = string.Empty;
                foreach (var module in Modules)
                {
                    currentPresetName += module.ActivePresetName.RemoteState + "/";
                }
                if (currentPresetName.EndsWith("/"))
                    currentPresetName = currentPresetName.Substring(0, currentPresetName.Length - 1);  //remove last character
                return currentPresetName;
            }
        }

        public RemoteComponent<bool> CurrentPresetModified { get; private set; }
        public AdauBasedModule[] Modules { get; private set; }
        public int Channels => Modules.Sum(module => module.Channels.Count);
        public int InputEqs => Modules.Sum(module => module.InputEqualizers.Count);
        public int InputEqsModuleTwo
        {
            get
            {
                if (Modules.Length < 2)
                {
                    return 0;
                }
                return Modules[1].InputEqualizers.Count;
            }
        }

        public event ReconfiguredEventDelegate Reconfigured;
        #endregion
        #region Standby
        private readonly List<Command> m_EnqueuedCommands = new List<Command>();
        private readonly Hashtable m_CallingModules = new Hashtable();
        private readonly bool[] m_SlotLockingInfo = new bool[16];
        #endregion
        #region Features
        public SimpleReadOnlyObservableCollection<RecordedEvent> RecordedEvents { get; private set; }
        public IEnumerable<IFeatureable> FeatureableChildren => this.GetChildren().Where(c => c is IFeatureable)
                                                                   .Cast<IFeatureable>();
        public FeatureCollection Features { get; private set; }
        #endregion
        #region Presets
        private readonly int[] MModelsFamilyIds =
        {
            new MSeries.MModelFamily().ID,
            new MSeries.MMModelFamily().ID,
            new MSeries.MHModelFamily().ID, new MSeries.BaseMDModel.MDModelFamily().ID,
            new MSeries.BaseMQModel.MQModelFamily().ID, new MSeries.BaseMDHModel.MDHModelFamily().ID,
            new MSeries.BaseMQHModel.MQHModelFamily().ID
        };

        private readonly int[] DigiModFamilyIds =
        {
            new DigiMod.DigimodModelFamily().ID,
            new DigiMod.DigimodDspDModelFamily().ID
        };
        #endregion

        #endregion
        #region Public Methods
        public ThreadSafe<bool> IsPresetMgmtRunning { get; private set; }
        public string PresetLoadProtection { get; private set; }

        public RemoteableComponent.WithCommand<bool> OnOff { get; private set; }

        public bool VExtState { get => m_VExtState; }

        #endregion

        #region IAdauModule Members

        public RemoteComponent<bool> VExtPresence => Modules[0].VExtState;

        public int AdauDspType
        {
            get
            {
                if (Model is BaseLiteModModel ||
                    Model is BaseDigiModDspLModel ||
                    Model is BaseMiniModModel ||
                    Model is BaseMDriveModel ||
                    Model is BaseIpalModel)
                {
                    return 2;
                }
                return Model.DeviceFamily.HasHighDsp ? 1 : 0;
            }
        }

        /// <summary>
        /// If true, the impedance learn procedure is running.
        /// </summary>
        public bool ImpedanceIsLearning
        {
            get
            {
                bool mixedScenario = false;
                foreach (AdauBasedModule module in Modules)
                {
                    mixedScenario |= module.ImpedanceIsLearning;
                }
                return mixedScenario;
            }
        }
        #endregion
        #region Methods
        public void ImpedanceStartLearning()
        {
            foreach (AdauBasedModule module in Modules)
            {
                module.ImpedanceStartLearning();
            }
        }
        #endregion

        #region IRackableEntity Members

        public Lantronix Lantronix { get; set; }

        public int RackPosition { get; set; }

        public bool IsRacked
        {
            get => m_isRacked;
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

        public IRack LinkedRack { get; set; }

        #endregion

        #region Event Handlers

        private void addressingMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                UpdateAvailablePortProtocols();
            }
        }

        private void lantronix_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is "ActualIpAddress" or "ActualGatewayAddress" or "ActualSubnetMask")
            {
                UpdateAvailablePortProtocols();
            }
        }

        private void adauBasedModule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AdauBasedModule.InputEqualizers))
            {
                initializeComponentsWrappers();
            }
            else if (e.PropertyName == nameof(AdauBasedModule.ImpedanceIsLearning))
            {
                OnPropertyChanged(nameof(ImpedanceIsLearning));
            }
        }

        private void ModuleTemperature_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                Temperature.UpdateRemoteState(Modules.Max(x => x.Temperature.RemoteState));
            }
        }

        private void InputEqualizers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(InputEqs));
            OnPropertyChanged(nameof(InputEqsModuleTwo));
            OnPropertyChanged(nameof(Groupables));
        }

        private void OnModuleReconfigured(object sender)
        {
            initializeComponentsWrappers();
            OnPropertyChanged(nameof(Channels));
            OnPropertyChanged(nameof(InputEqs));
            OnPropertyChanged(nameof(InputEqsModuleTwo));
            OnPropertyChanged(nameof(Groupables));
            Reconfigured?.Invoke(this);
        }

        private void OnAdauBasedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsLinkActive))
            {
                OnPropertyChanged(nameof(CanStandby));
            }
            else if (e.PropertyName == nameof(CommunicationAddress))
            {
                UpdateAvailablePortProtocols();
            }
        }

        private void ActivePresetName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(CurrentPresetName));
        }

        private void OnVExtStatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            m_VExtState = Modules[0].VExtState.RemoteState;
            OnPropertyChanged(nameof(VExtState));
        }

        private void OnOff_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                isRealigningOnOffRemoteState = true;
                OnOff.EditableState = Modules[0].OnOff.RemoteState;
                Modules.ForEach(m => m.SignalEvaluateChannelsLinkableState());
                isRealigningOnOffRemoteState = false;
                OnPropertyChanged(nameof(IsPresetManagementAvailable));
            }
        }

        private void OnOnOffPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                var args = (PropertyChangingEventArgs<bool>)e;
                OnOnOffEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        protected virtual void OnOnOffEditableStateChanging(bool oldValue, bool newValue)
        {
            if (!IsInitializing && newValue != Modules[0].OnOff.RemoteState)
            {
                OnOff.RequestSynchronize(newValue);
            }
        }

        protected virtual void OnResynchronizeOnOff(bool value)
        {
            if (!isRealigningOnOffRemoteState)
            {
                InvokeCommand(new SetPowerSupplyStatusCommand(0, value), m_InvokeDelay);
            }
        }

        #endregion

        #region Components Wrappers

        private void disposeComponentsWrappers()
        {
            MainMutesCount = 0;
            TuneSystemTestMutesCount = 0;
            MainGainsCount = 0;
            MainDelaysCount = 0;
            MainPolaritiesCount = 0;
            m_mainMutes.DisposeAllThenClear();
            m_mainGains.DisposeAllThenClear();
            m_mainDelays.DisposeAllThenClear();
            m_mainPolarities.DisposeAllThenClear();
            m_tuneSystemTestMutes.DisposeAllThenClear();
        }

        private int getInputChannelSize(AdauBasedModule module)
        {
            if (module.Channels.Count < 3 && module.Channels.Count != module.InputEqualizers.Count)
            {
                return 2;
            }
            return 1;
        }

        private int getChannelSize(AdauBasedChannel channel)
        {
            if (channel != null && channel.GlobalIndex == 2 && channel.Module != null &&
                channel.Module.Channels.Count == 3 && channel.Module.InputEqualizers.Count == 1)
            {
                return 2;
            }
            return 1;
        }

        private void initializeComponentsWrappers()
        {
            if (Disposing || Disposed)
            {
                return;
            }

            // Main mutes: one line per input, with the output mutes it feeds
            var mutesCount = 0;
            var mainMutes = new List<LineMutesComponentsWrapper>();
            foreach (var module in Modules)
            {
                foreach (var inputEqualizer in module.InputEqualizers)
                {
                    var inputMute = inputEqualizer.Mute;
                    if (inputMute is null)
                    {
                        continue;
                    }

                    var lineIndex = 0;
                    var lineMutes = new List<LineMutesComponentsWrapper.LineMuteWrapper>();
                    var channelSize = 0;
                    foreach (var channel in module.Channels.Where(c => c.GetInEq().Contains(inputEqualizer)))
                    {
                        var outputMute = channel.OutputEqualizer?.Mute;
                        if (outputMute is null)
                        {
                            continue;
                        }

                        channelSize = getChannelSize(channel);
                        for (var i = 0; i < channelSize; i++)
                        {
                            lineMutes.Add(new LineMutesComponentsWrapper.LineMuteWrapper(outputMute, lineIndex, true, channelSize)
                            {
                                Description = channel.GlobalIndexForUser.ToString(),
                                IsVisible = i == 0
                            });
                        }
                        lineIndex++;
                    }

                    var size = getInputChannelSize(module) + (channelSize - 1);
                    mutesCount += size;
                    mainMutes.Add(new LineMutesComponentsWrapper(inputMute, inputEqualizer, lineMutes, inputEqualizer.GlobalIndex, true, size)
                    {
                        ItemToSelect = inputEqualizer,
                        ItemsToSelect = inputEqualizer.ToEnumerable(),
                        Groupable = inputEqualizer
                    });
                }
            }
            MainMutesCount = mutesCount;
            m_mainMutes.Initialize(mainMutes, true, false);
            OnPropertyChanged(nameof(MainMutes));
            OnPropertyChanged(nameof(MainMutesCount));

            // Tune system test mutes: one per output channel
            mutesCount = 0;
            var tuneSystemTestMutes = new List<MuteComponentWrapper>();
            foreach (var module in Modules)
            {
                foreach (var channel in module.Channels)
                {
                    var outputMute = channel.OutputEqualizer?.Mute;
                    if (outputMute is null)
                    {
                        continue;
                    }

                    var channelSize = getChannelSize(channel);
                    mutesCount += channelSize;
                    tuneSystemTestMutes.Add(new MuteComponentWrapper(outputMute, channel, channel.GlobalIndex, true, channelSize)
                    {
                        ItemToSelect = channel,
                        Groupables = channel.GetInEq()
                    });
                }
            }
            TuneSystemTestMutesCount = mutesCount;
            m_tuneSystemTestMutes.Initialize(tuneSystemTestMutes, true, false);
            OnPropertyChanged(nameof(TuneSystemTestMutesCount));
            OnPropertyChanged(nameof(TuneSystemTestMutes));

            // Main gains, delays and polarities: one per input
            var gainsCount = 0;
            var delaysCount = 0;
            var polaritiesCount = 0;
            var mainGains = new List<GainComponentWrapper>();
            var mainDelays = new List<DelayComponentWrapper>();
            var mainPolarities = new List<PolarityComponentWrapper>();
            foreach (var module in Modules)
            {
                foreach (var inputEqualizer in module.InputEqualizers)
                {
                    var size = getInputChannelSize(module);

                    var gain = inputEqualizer.ProvideGain;
                    if (gain != null)
                    {
                        gainsCount += size;
                        mainGains.Add(new GainComponentWrapper(gain, inputEqualizer, inputEqualizer.GlobalIndex, true, size)
                        {
                            ItemToSelect = inputEqualizer
                        });
                    }

                    var delay = inputEqualizer.ProvideDelay;
                    if (delay != null)
                    {
                        delaysCount += size;
                        mainDelays.Add(new DelayComponentWrapper(delay, inputEqualizer, inputEqualizer.GlobalIndex, true, size)
                        {
                            ItemToSelect = inputEqualizer
                        });
                    }

                    IEditableComponent<bool> polarity = inputEqualizer.Polarity;
                    if (polarity != null)
                    {
                        polaritiesCount += size;
                        mainPolarities.Add(new PolarityComponentWrapper(polarity, inputEqualizer, inputEqualizer.GlobalIndex, true, size)
                        {
                            ItemToSelect = inputEqualizer
                        });
                    }
                }
            }

            MainGainsCount = gainsCount;
            m_mainGains.Initialize(mainGains, true, false);
            OnPropertyChanged(nameof(MainGains));
            OnPropertyChanged(nameof(MainGainsCount));

            MainDelaysCount = delaysCount;
            m_mainDelays.Initialize(mainDelays, true, false);
            OnPropertyChanged(nameof(MainDelays));
            OnPropertyChanged(nameof(MainDelaysCount));

            MainPolaritiesCount = polaritiesCount;
            m_mainPolarities.Initialize(mainPolarities, true, false);
            OnPropertyChanged(nameof(MainPolarities));
            OnPropertyChanged(nameof(MainPolaritiesCount));
        }

        #endregion

        #region SynchronizableComponentContainer Members

        protected override void OnInitializationSucceeding(Operation operation)
        {
            foreach (var module in Modules)
            {
                module.UpdateRemotelyLockedStatus();
                module.RestoreLatestGroupsInfo();
            }
            base.OnInitializationSucceeding(operation);
        }

        #region IProvideMainsPresence Members

        public RemoteComponent<bool> MainsPresence => null;

        public bool CanMains => false;

        #endregion

        protected override void DesynchronizedComponentConfirmation(ThreadSafeList<DesynchronizationEntry> desynchronizedEntries)
        {
            base.DesynchronizedComponentConfirmation(desynchronizedEntries);
            desynchronizedEntries.RemoveAll(x => x.Component.Name == nameof(AdauBasedModule.ActivePresetData));
        }
        protected override void OnInitializationSucceeded(InitializationSucceededEventArgs args, bool wasDesynchronized)
        {
            base.OnInitializationSucceeded(args, wasDesynchronized);

            IsBusy = true;

            var cmds = new List<Command>();

            foreach (var device in Modules)
            {
                if (device is not null && device.ActivePresetData.Synchronization == StateSynchronization.LocalChangesPendingSend)
                {
                    // There were local changes to the preset, we send them with a Save command to store
                    cmds.Add(getPresetSaveCommand(Constants.CURRENT_PRESET, device));
                }
            }

            if (cmds.Count > 0)
            {
                InvokeCommand(new AggregatedCommand(cmds.ToArray()), true);
            }

            IsBusy = false;

            ImpedanceStartLearning();
            initializeComponentsWrappers();

            if (IsWIZnetDevice())
            {
                Lantronix.UpdateWiznetInfo();
            }
        }

        #endregion

        internal void InvokeCommandSynchronous(int moduleIndex, Command command)
        {
            lock (m_EnqueuedCommands)
            {
                if (!m_CallingModules.ContainsKey(moduleIndex))
                {
                    m_EnqueuedCommands.Add(command);
                    m_CallingModules.Add(moduleIndex, null);
                    var gRes = true;
                    for (int i = 0; i < Modules.Count(); i++)
                    {
                        gRes &= m_CallingModules.ContainsKey(i);
                        if (!gRes)
                        {
                            break;
                        }
                    }
                    if (gRes)
                    {
                        var comm = new AggregatedCommand(m_EnqueuedCommands.ToArray());
                        InvokeCommand(comm, true);
                        SynchronousCommandsListReset();
                    }
                }
            }
        }
        internal void SynchronousCommandsListReset()
        {
            m_EnqueuedCommands.Clear();
            m_CallingModules.Clear();
        }

        #region Preset Lock methods
        public bool PresetIsLocked(int moduleId, int presetNumber)
        {
            var targetPreset = presetNumber;

            //Get locking info
            if (moduleId < 0)
            {// all modules
                for (int i = 0; i < Modules.Length; i++)
                {
                    int actualPreset = presetNumber == Constants.CURRENT_PRESET ? Modules[i].ActivePreset.RemoteState : presetNumber;
                    if (SlotIsLocked(i, actualPreset))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                if (presetNumber == Constants.CURRENT_PRESET)
                {
                    if (Modules.Length > moduleId)
                    {
                        targetPreset = Modules[moduleId].ActivePreset.RemoteState;
                    }
                    else
                    {
                        return false;
                    }
                }
                return SlotIsLocked(moduleId, targetPreset);
            }
        }

        public bool SlotIsLocked(int moduleIndex, int presetIndex)
        {
            int refPosition = moduleIndex * 4 + presetIndex;
            return (SlotLockingInfo.Length > refPosition) && SlotLockingInfo[refPosition];
        }

        public bool CheckLockingPassword(string password)
        {
            var res = SlotLockingCode == 0 || password == "<MASTER_UNLOCK_CODE>" || CRC16.Compute(0, password.ToByteArray()) == SlotLockingCode;
            if (res == false && password == "1")
            {
                res = CRC16.Compute(0, "0".ToByteArray()) == SlotLockingCode;
            }
            return res;
        }
        #endregion

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {

            var status = base.GetStatus(operation);

            if (operation is StatusOperation.FromMemoryForView
                or StatusOperation.FromBuffer
                or StatusOperation.FromMemoryComplete
                or StatusOperation.DcMigration
                or StatusOperation.DCUpgrade)
            {
                foreach (var module in Modules)
                {
                    status.Registry.Add($"Module_{module.Index}", module.GetUpdatedBinaryData(operation, false));
                    status.Registry.Add($"ModuleGroup_{module.Index}", module.GetGroupsStatus());
                    status.Registry.Add($"Module_{module.Index}" + "_isLocked", module.Locker.IsLocked);
                }
            }
            return status;
        }

        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            try
            {
                IsBusy = true;

                var toRemoveList = new ArrayList();
                foreach (string k in status.Registry.Keys)
                {
                    if (k.Contains(DeviceNameStateDescriptor.Instance.Name.Replace(" ", "")))
                    {
                        toRemoveList.Add(k);
                    }
                }
                foreach (string k in toRemoveList)
                {
                    status.Registry.Remove(k);
                }

                base.InnerSetStatus(status, operation);

                var lockingInfoFromParseData = false;

                foreach (var module in Modules)
                {
                    if (status.Registry.TryGetValue($"Module_{module.Index}_isLocked", out var value) && (bool)value)
                    {
                        lockingInfoFromParseData = true;
                        break;
                    }
                }
                if (operation is StatusOperation.FromBuffer or
                                        StatusOperation.FromMemoryComplete or
                                        StatusOperation.DCUpgrade or
                                        StatusOperation.DcMigration || lockingInfoFromParseData)
                {
                    if (operation is StatusOperation.FromBuffer)
                    {
                        this.IsLoadingPreset = true;
                    }
                    foreach (var module in Modules)
                    {
                        if (status.Registry.TryGetValue($"ModuleGroup_{module.Index}", out var value))
                        {
                            module.SetGroupsStatus((BaseStatus)value);
                        }
                        module.PresetDataAlreadyImportedAtDeviceLevel = false;
                        if (status.Registry.TryGetValue($"Module_{module.Index}", out  var moduleData))
                        {
                            module.PresetDataAlreadyImportedAtDeviceLevel = true;
                            if (!PresetIsLocked(module.Index, module.ActivePreset.RemoteState))
                            {
                                var data = (byte[])moduleData;
                                if (IsLinked)
                                {
                                    var presetsCollection = new uint[Modules.Count()];
                                    for (uint i = 0; i < presetsCollection.Length; i++)
                                    {
                                        presetsCollection[i] = i;
                                    }
                                    InvokeCommandSynchronous(module.Index,
                                        new AggregatedCommand(new SetPresetLoadCommand((uint)module.Index, 0xFF, data, false, true, true, true),
                                            new GetPresetList(presetsCollection)));
                                }
                                else
                                {
                                    module.ActivePresetData.EditableState = data.GetCopy();
                                }
                                module.ActivePresetName.UpdateRemoteState(module.GetActivePresetName(data));
                            }
                        }
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region IPresetManageable Members
        public void PresetList(MemoryTypeEnum memoryType)
        {
            var modules = new List<uint>();
            for (uint i = 0; i < Modules.Count(); i++)
            {
                modules.Add(i);
            }

            InvokeCommand(new GetPresetList(modules.ToArray()), m_InvokeDelay);
        }
        public bool CanPlayPresetManager => true;
        public bool CanPresetLoad(int presetNumber)
        {
            var maxPresetNumber = ((DeviceFamily)Model.DeviceFamily).GetMaxNumberOfPresets();
            return presetNumber <= maxPresetNumber && IsLinkActive;
        }

        public void OnPresetLoading(PresetEntry preset)
        {
            OnPresetLoading(preset.Id);
        }

        public void OnPresetLoading(int presetNumber)
        {
            foreach (var module in Modules)
            {
                module.SetChannelsLinkedState(false);
            }
        }

        public void OnPresetLoaded(PresetEntry preset, bool result)
        {
        }

        public void PresetLoad(int presetNumber)
        {
            var cmds = new Command[Modules.Count()];
            var moduleIndex = 0;

            foreach (var module in Modules)
            {
                module.SaveLatestGroupsInfo();
                module.DisconnectGroupAssignments();

                cmds[moduleIndex] = new SetActivePresetAndReadPresetDataCommand((UInt32)module.Index, (byte)presetNumber, true);
                moduleIndex++;
            }

            InvokeCommand(new AggregatedCommand(cmds), true);
        }
        public void PresetLoad(PresetEntry preset)
        {
            foreach (var module in Modules)
            {
                module.SaveLatestGroupsInfo();
                module.DisconnectGroupAssignments();
            }

            InvokeCommand(new SetActivePresetAndReadPresetDataCommand(preset.ModuleId, preset.Id, true), true);
        }
        public bool CanPresetSave(int presetNumber, int moduleId)
        {
            var canDoIt = true;
            var maxPresetNumber = ((DeviceFamily)Model.DeviceFamily).GetMaxNumberOfPresets();
            if (presetNumber == Constants.CURRENT_PRESET || presetNumber <= maxPresetNumber)
            {
                var module = Modules[moduleId];
                var actualPreset = presetNumber == Constants.CURRENT_PRESET ? module.ActivePreset.RemoteState : presetNumber;
                if (PresetIsLocked(module.Index, actualPreset))
                {
                    canDoIt = false;
                }
            }
            else
            {
                canDoIt = false;
            }
            return canDoIt && IsLinkActive;
        }

        public void PresetSave(int presetNumber)
        {
            var cmds = new Command[Modules.Count()];
            var moduleId = 0;

            foreach (var module in Modules)
            {
                cmds[moduleId] = getPresetSaveCommand(presetNumber, module);
                moduleId++;
            }
            InvokeCommand(new AggregatedCommand(cmds), true);
        }

        private Command getPresetSaveCommand(int presetNumber, AdauBasedModule module)
        {
            var actualPreset = presetNumber == Constants.CURRENT_PRESET ? module.ActivePreset.RemoteState : presetNumber;
            module.UpdateBinaryData(StatusOperation.None, true);
            return new SetPresetLoadCommand((UInt32)module.Index, (Byte)actualPreset, module.ActivePresetData.EditableState, true, true, true, true);
        }

        public void PresetSave(PresetEntry preset)
        {
            preset.Data = Modules[preset.ModuleId].GetUpdatedBinaryData(StatusOperation.None, true);
            Modules[preset.ModuleId].UpdatePresetNameInBinary(preset.Data, preset.Name);
            var setpLoad = new SetPresetLoadCommand(preset.ModuleId, preset.Id, preset.Data, true, true, true, true);
            InvokeCommand(setpLoad);
        }
        public void OnPresetSaving(PresetEntry preset)
        {
        }

        public void OnPresetSaving(int presetNumber)
        {
        }

        public void OnPresetSaved(PresetEntry preset, bool result)
        {
        }

        public bool CanPresetDelete()
        {
            return false;
        }

        public void OnPresetDeleting(PresetEntry preset)
        {
        }

        public void OnPresetDeleting(int presetNumber)
        {
        }

        public void OnPresetDeleted(PresetEntry preset, bool result)
        {
        }

        public void PresetImport(PresetEntry preset)
        {
            if (!PresetIsLocked((int)preset.ModuleId, preset.Id))
            {
                InvalidateActivePresetData(preset.ModuleId);
                InvokeCommand(
                    new AggregatedCommand(new SetPresetLoadCommand(preset.ModuleId, preset.Id, preset.Data, false, true, false, true),
                                        new GetPresetList(new uint[] { preset.ModuleId })), true);
            }
        }

        public bool CanPresetImport()
        {
            var canIt = true;
            foreach (var module in Modules)
            {
                canIt &= CanPresetImport(module.Index);
            }
            return canIt;
        }

        public bool CanPresetImport(int moduleId)
        {
            return CanPresetImport(moduleId, Modules[moduleId].ActivePreset.RemoteState);
        }

        public bool CanPresetImport(int moduleId, int presetId)
        {
            var index = presetId + moduleId * 4;
            return (SlotLockingInfo[index] ? 0 : 1) == 1;
        }

        public void PresetExport(PresetEntry preset)
        {
            InvokeCommand(new ReadPresetFromDeviceCommand(preset.ModuleId, preset.Id), true);
        }

        public bool CanPresetExport()
        {
            return true;
        }
        public bool CanPresetLock()
        {
            return true;
        }

        public bool CheckFamily(int familyId)
        {
            if (familyId != Model.DeviceFamily.ID &&
               (!MModelsFamilyIds.Contains(familyId) ||
               !MModelsFamilyIds.Contains(Model.DeviceFamily.ID)
               ) && (!DigiModFamilyIds.Contains(familyId) ||
               !DigiModFamilyIds.Contains(Model.DeviceFamily.ID)
               ))
            {
                return false;
            }

            return true;
        }

        public void PresetImport(PresetEntry preset, string presetUnlockingPassword)
        {
            if (!PresetIsLocked((int)preset.ModuleId, preset.Id) || CheckLockingPassword(presetUnlockingPassword))
            {
                InvalidateActivePresetData(preset.ModuleId);

                InvokeCommand(
                    new AggregatedCommand(
                        new SetPresetLoadCommand(preset.ModuleId, preset.Id, preset.Data, false, true, false, false),
                        new GetPresetList(new uint[] { preset.ModuleId })), true);
            }
        }
        #endregion

        #region IWebSupportedEntity Memebers
        public bool IsPresetManagementAvailable => (OnOff.RemoteState && IsLinkActive) || !IsLinked;

        protected override void OnLinkStateChanged()
        {
            OnPropertyChanged("IsPresetManagementAvailable");
            base.OnLinkStateChanged();
        }
        #endregion
        #region IProvideViewModelGroupId Members

        public IEnumerable<IGroupable> Groupables => Modules.SelectMany(adauBasedModule => adauBasedModule.InputEqualizers);
        public int GroupablesCount => Modules.Sum(
                                            adauBasedModule => Math.Min(adauBasedModule.Channels.Count, 2)
                                            );

        #endregion
        #region IProvideWsMutes Members

        public IReadOnlyList<LineMutesComponentsWrapper> MainMutes => m_mainMutes;
        public override bool CanReset()
        {
            return CanPresetImport();
        }
        public virtual CanPasteResult CanPaste(object source, IEntityModel originModel)
        {
            var srcEntity = source as AudioSystemStatusEntity;
            if (srcEntity is null)
            {
                return CanPasteResult.Valid;
            }

            var isLocked = false;
            var isTargetLocked = false;
            foreach (var module in Modules)
            {
                if (srcEntity.Status.Registry.TryGetValue($"Module_{module.Index}_isLocked", out var value) && (bool)value)
                {
                    isLocked = true;
                }
                if (PresetIsLocked(module.Index, module.ActivePreset.RemoteState))
                {
                    isTargetLocked = true;
                }
                var id = StatusHelper.GetContainerFullName(module);
                var targetBaseStatus = srcEntity.ChildrenStatus.FirstOrDefault(x => x.Id == id);
                if (targetBaseStatus != null && targetBaseStatus.Registry.TryGetValue("architecture", out var arch) &&
                    module.Architecture != (AdauBasedConfig)arch)
                {
                    return CanPasteResult.Warning;
                }
            }

            var entity = originModel.CreateEntity(Guid.Empty) as AdauBased;
            if (entity is null)
            {
                return CanPasteResult.Warning;
            }
            entity.SetStatusTree(srcEntity, true, false, operation: StatusOperation.FromMemoryForView);

            if (AdauDspType != entity.AdauDspType)
            {
                return CanPasteResult.Warning;
            }
            if (isLocked)
            {
                if (isTargetLocked)
                {
                    return CanPasteResult.TargetAndSourceAreLocked;
                }
                return CanPasteResult.SourceIsLocked;
            }

            return CanPasteResult.Valid;
        }

        IEnumerable<ISupportWsMute> IProvideWsMutes.SupportedMutes => Modules.SelectMany(adauBasedModule => adauBasedModule.Channels.OfType<ISupportWsMute>());

        public int MainMutesCount { get; private set; }
        #endregion
        #region IProvideWaysCount Members
        public int WayCount => Modules.Sum(x => x.Channels.Count);
        #endregion

        #region ISupportTuneSystemTest Members

        public IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes => m_tuneSystemTestMutes;
        public int TuneSystemTestMutesCount { get; private set; }


        public void EnableSignalGenerator()
        {
            //Not supported
        }

        public void DisableSignalGenerator()
        {
            //Not supported
        }

        public void SetSignalGain(double value)
        {
            //Not supported
        }

        public bool SupportSignalGenerator => false;

        #endregion

        public BaseStatusData CheckBaseStatusData(BaseStatus status)
        {
            if (!status.Registry.ContainsKey("DeviceFamilyId"))
            {
                return BaseStatusData.Invalid;
            }

            var deviceFamilyTypeId = (int)status.Registry["DeviceFamilyId"];
            if (Model.DeviceFamily.ID != deviceFamilyTypeId)
            {
                return BaseStatusData.Invalid;
            }

            return BaseStatusData.Valid;
        }

        #region IProvideMainGains Members

        public IReadOnlyList<GainComponentWrapper> MainGains => m_mainGains;
        public int MainGainsCount { get; private set; }
        #endregion

        #region IProvideMainDelays Members

        public IReadOnlyList<DelayComponentWrapper> MainDelays => m_mainDelays;
        public int MainDelaysCount { get; private set; }
        #endregion

        #region IProvideMainPolarity Members

        public IReadOnlyList<PolarityComponentWrapper> MainPolarities => m_mainPolarities;
        public int MainPolaritiesCount { get; private set; }
        #endregion

        #region IProvideTemperature Members
        public double TemperatureWarningThreshold => 75;

        public double TemperatureLowThreshold => 65;

        public double TemperatureAlarmThreshold => 85;

        public RemoteComponent<double> Temperature { get; private set; }
        public RemoteComponent<int> TemperaturePercentage { get; private set; }

        bool IProvideTemperature.TempProtection => Modules.OfType<IProvideTemperature>().Any(x => x.TempProtection);

        TemperatureState IProvideTemperature.TempState => Modules.OfType<IProvideTemperature>().Max(x => x.TempState);
        #endregion

        public bool IsLoadingPreset { get; set; }

        #region ISupportStandby
        public IRemoteableComponent<bool> DesiredStandby => Modules[0].Mute;

        public IRemoteComponent<bool> StandbyStatus => Modules[0].Mute;

        public bool CanStandby => DesiredStandby.Exist && LinkState == LinkState.Linked;
        #endregion

        #region IProvideNetworkConfig Members
        public IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> AvailablePortProtocols
        {
            get => m_availablePortProtocols;
            private set
            {
                if (Equals(m_availablePortProtocols, value))
                {
                    return;
                }
                m_availablePortProtocols = value;
                OnPropertyChanged();
            }
        }

        public IPAddress HypotheticalIP
        {
            get => m_hypotheticalIP;
            set
            {
                if (Equals(m_hypotheticalIP, value))
                {
                    return;
                }
                m_hypotheticalIP = value;
                OnPropertyChanged();
            }
        }

        public bool IsApplyingNetwork
        {
            get => m_isApplyingNetwork;
            set
            {
                if (m_isApplyingNetwork == value)
                {
                    return;
                }
                m_isApplyingNetwork = value;
                OnPropertyChanged();
            }
        }

        public bool UsesPortsInsteadOfProtocols => false;

        public void RefreshNetworkingInfos()
        {
            Lantronix.Refresh();
        }
        public bool SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings)
        {
            if (protocol != PortProtocol.kAESOPoverEthernetLantronix)
            {
                return false;
            }

            return Lantronix.SetIPConfiguration(netInterfaceSettings);
        }
        public void UpdateAvailablePortProtocols()
        {
            Task.Factory.StartNewRecursive(() =>
            {
                if (CommunicationAddress != null && CommunicationAddress.AddressType == CommunicationAddressType.IP)
                {
                    AvailablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>
                                                 {
                                                    {PortProtocol.kAESOPoverEthernetLantronix, 
                                                         new PortProtocolFeatures(new NetInterfaceSettings(
                                                            Lantronix.AddressingMode.RemoteState.ToNetworkRouting(),
                                                            Lantronix.ActualIpAddress,
                                                            Lantronix.ActualSubnetMask,
                                                            Lantronix.ActualGatewayAddress,
                                                            null),
                                                    false,
                                                    true)}
                                                 };
                }
                else
                {
                    AvailablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>();
                }
            }, RecursiveInvokeContextKey);
        }
        #endregion
    }
}
