/*
 * Models a two-channel K-series amplifier as a set of remote components kept in step with the
 * device through commands and incoming operations. Operation handlers registered in
 * RegisterOperations copy device reports into remote states, while initialization and realign
 * build ordered command lists from editable states. A modifications counter, guarded by
 * m_ModificationsSyncRoot, is bumped after each locally invoked command, and status reports are
 * applied only once the device's counter has caught up; link loss and rejects clear it. The
 * installed-board list decides whether the KAESOP board is treated as present, which gates its
 * alarms, realign commands, status handling and the AES3 network entry. Firmware version
 * thresholds switch preset locking, slot locking, identification and onboard groups on or off.
 */
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Entities.Components;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Entities.Firmware;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.PresetLocking;
using DalroVio.Audio.Common.Operations.Grouping;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Commands.Grouping;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Graphics.Media;
using DalroVio.Entities.Helper;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Entities.Components.Multi;
using DalroVio.Audio.Entities.LiveImpedance;
using DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Extensions;
using DalroVio.Audio.Entities.Helpers;
using System.Threading.Tasks;
using DalroVio.Collections.Threading;
using DalroVio.Helpers;
using DalroVio.Globalization;
using DalroVio.Audio.Models.Localization;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.HistoryMonitor;
using DalroVio.Audio.Common.HistoryMonitor.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using System.Net;
using DalroVio.Audio.Common.Enums;
using DalroVio.Threading;
using DalroVio.Audio.Entities.Presets;
using System.Threading;

namespace DalroVio.Audio.Models.KSeries
{
    public partial class KAmplifier : Amplifier, ISupportImpedanceMonitor, IMonitorable, IEntityGeneratorQuerier, ISupportPresetLoad, ISupportPresetSave, ISupportPresetLock, ISupportPresetImport, IProvideMains, IProvideCurrentPresetInfo, ISupportPresetManagement, IProvideMainsLimit, IProvideMainOutputMeters, IProvideWaysCount, IProvideWsMutes, IProvideNetworkConfig, IProvideNetworkApplying, ISupportTuneSystemTest, ISupportWorkspaceMainsControl, IProvideMainsPhases, IProvideTemperature, IProvideTemperatureThresholds
    {
        /// <summary>
        /// Threshold for the external (hub) voltage: any reading at or below it is published as 0
        /// in OnUpdateVoltagesOperation.
        /// </summary>
        private const double MIN_VOLTAGE = 5.5;
        /// <summary>
        /// Passed as the resetDeadline argument by the single-argument
        /// InvokeCommandAndUpdateCounter overload.
        /// </summary>
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// Threshold used both by SupportsPresetLocking and by SupportsGroupsOnboard; the
        /// comparison is inclusive, so 3.26.4 itself qualifies.
        /// </summary>
        public static Version SupportsLockingKFRNTFirmwareVersion { get { return new Version(3, 26, 4); } } // Firmware version starting from which the preset locking is managed (included)
        public static Version SupportsIdentificationKFRNTFirmwareVersion { get { return new Version(4, 0, 1); } } // Firmware version starting from which the identification is managed (included)
        public static Version SupportsAES3NoLinkKBehaviourKAESOPFirmwareVersion { get { return new Version(5, 0, 5); } } // Firmware version starting from which the AES3 has no link if there is ch 3-4 grouping
        /// <summary>
        /// Compared against FirmwareVersion in SupportsPresetSlotLocking, which then enables the
        /// GetLockStatus initialization step and the PresetIsLocked check.
        /// </summary>
        public static Version SupportsPresetSlotLockingKFRNTFirmwareVersion { get { return new Version(5, 0, 0); } } // Firmware version starting from which the single preset slot lock is controlled (included)

        /// <summary>
        /// Mute wrappers for the tune-system test, filled by InitializeTestSysMutes and disposed
        /// and cleared in disposeComponentsWrappers.
        /// </summary>
        private readonly List<MuteComponentWrapper> m_testSysMutes = new List<MuteComponentWrapper>();

        /// <summary>
        /// Guards every read and write of m_ModificationsCounter, so the compare-then-set in
        /// SetModificationsCounter and the increment in UpdateModificationCounter do not
        /// interleave.
        /// </summary>
        private readonly object m_ModificationsSyncRoot = new object();
        /// <summary>
        /// Board identifiers reported in the device status; an empty list is read by HasKAESOP as
        /// "KAESOP present", so it counts as present until the first status or after unlinking.
        /// </summary>
        private List<byte> m_InstalledBoards;
        /// <summary>
        /// Time of the last applied status; only read when GetMaximumRefreshDelay returns a value.
        /// </summary>
        private DateTime m_LastRefresh;

        /// <summary>
        /// Raised by TryGetGenerator; a subscriber must set Handled and a non-null Generator for
        /// the lookup to succeed.
        /// </summary>
        public event EventHandler<EntityGeneratorNeededEventArgs> GeneratorNeeded;

        public static byte SupportedGroupingVersion
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Delay applied to name changes, preset saves and counter-tracked commands.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(200);
        /// <summary>
        /// Local view of the device modifications counter; null means "accept the next status
        /// unconditionally" in CheckCanModify.
        /// </summary>
        private Nullable<ushort> m_ModificationsCounter;
        /// <summary>
        /// Backing field for PlayingPresetName, fed from CurrentPresetName remote updates and from
        /// imported or copied status registries.
        /// </summary>
        private string m_PlayingPresetName;

        public RemoteComponent<double> Auxiliary5Voltages { get; private set; }
        public RemoteComponent<double> MainsVoltage { get; private set; }
        public RemoteComponent<double> MainsCurrent { get; private set; }
        public RemoteComponent<double> HubVoltage { get; private set; }

        public RemoteableComponent.WithCommand<double> MaxMainsCurrent { get; private set; }
        public RemoteableComponent.WithCommand<bool> ShowName { get; private set; }
        public RemoteComponent<bool> Touched { get; private set; }
        public LockableRemoteableComponent.WithCommand<InputRouting> InputRouting { get; private set; }
        public RemoteableComponent.WithCommand<LockingType> InputGainLocking { get; private set; }
        public RemoteableComponent.WithCommand<LockingType> OutputLocking { get; private set; }
        public RemoteableComponent.WithCommand<LockingType> MiscellaneousLocking { get; private set; }


        public virtual bool HasKDSP { get { return false; } }
        /// <summary>
        /// True when no boards are known yet or when the KAESOP board id is among the installed
        /// boards; for example an empty list gives true, while a list holding only other ids gives
        /// false.
        /// </summary>
        public bool HasKAESOP { get { return m_InstalledBoards.Count == 0 || m_InstalledBoards.Contains((byte) BoardId.KAESOP); } }

        /// <summary>
        /// If true, means that the product has an aes3 connector on the rear
        /// </summary>
        public virtual bool HasRearAES3 { get { return HasKDSP || HasKAESOP; } }

        public Kaesop KAESOP { get; private set; }

        /// <summary>
        /// Exposes the board list without letting callers change it.
        /// </summary>
        public IEnumerable<Byte> InstalledBoards { get { return m_InstalledBoards.AsReadOnly(); } }

        /// <summary>
        /// Reflects GeneralLockCode.IsLocked; change notifications come from
        /// OnGeneralLockCodePropertyChanged and OnUpdateGeneralLockingOperation.
        /// </summary>
        public bool IsGeneralPresetLocked { get { return GeneralLockCode.IsLocked; } }

        public RemoteableLockerComponent<ushort> GeneralLockCode { get; private set; }

        public bool SupportsPresetLocking
        {
            get
            {
                // Unknown firmware (null or Empty) counts as supporting locking, unlike the
                // slot-locking, identification and onboard-groups checks, which require a known
                // version at or above their threshold.
                return FirmwareVersion == null || FirmwareVersion == FirmwareVersion.Empty || FirmwareVersion.Version >= SupportsLockingKFRNTFirmwareVersion;
            }
        }

        public bool SupportsPresetSlotLocking
        {
            get
            {
                return FirmwareVersion != null && FirmwareVersion != FirmwareVersion.Empty && FirmwareVersion.Version >= SupportsPresetSlotLockingKFRNTFirmwareVersion;
            }
        }

        public bool SupportsIdentification
        {
            get
            {
                return FirmwareVersion != null && FirmwareVersion != FirmwareVersion.Empty && FirmwareVersion.Version >= SupportsIdentificationKFRNTFirmwareVersion;
            }
        }

        public bool SupportsGroupsOnboard
        {
            get
            {
                // Uses the locking threshold, so onboard groups switch on at 3.26.4 together with
                // preset locking, but only when the firmware version is known.
                return FirmwareVersion != null && FirmwareVersion != FirmwareVersion.Empty && FirmwareVersion.Version >= SupportsLockingKFRNTFirmwareVersion;
            }
        }

        public RemoteComponent<bool> KAESOPBackupSignalNeed { get; private set; }
        public RemoteComponent<bool> OnOffHardware { get; private set; }
        public RemoteComponent<string> CurrentPresetName { get; private set; }

        public string PlayingPresetName
        {
            get { return m_PlayingPresetName; }
            // Raises the change notification only when the value actually differs, so repeated
            // identical updates stay silent.
            set
            {
                var oldName = m_PlayingPresetName;
                m_PlayingPresetName = value;
                if (m_PlayingPresetName != oldName)
                {
                    OnPropertyChanged("PlayingPresetName");
                }
            }
        }

        /// <summary>
        /// Always null for this amplifier.
        /// </summary>
        public RemoteComponent<int> CurrentPresetNumber { get { return null; } }
        public RemoteComponent<bool> CurrentPresetModified { get; private set; }
        /// <summary>
        /// Size of the locked preset section reported by GetLockStatus, or 0 when unlocked; read by
        /// PresetIsLocked.
        /// </summary>
        public int LockedPresets { get; private set; }

        /// <summary>
        /// Returning null disables the time-based refresh branch in OnUpdateStatusOperation, so
        /// only CheckCanModify decides whether a status is applied.
        /// </summary>
        private static Nullable<TimeSpan> GetMaximumRefreshDelay()
        {
            return null;
        }

        /// <summary>
        /// Guard for the KAESOP status query: passes only for a KAmplifier that is neither
        /// initializing nor realigning and has the KAESOP board.
        /// </summary>
        public static bool CanInvokeGetKAESOPStatus(Command command, ICommandProducer producer)
        {
            var amplifier = producer as KAmplifier;
            return amplifier != null && !amplifier.IsInitializing && !amplifier.IsRealigning && amplifier.HasKAESOP;
        }

        /// <summary>
        /// Guard for the name query: passes only for a KAmplifier outside initialization and
        /// realign.
        /// </summary>
        public static bool CanInvokeGetName(Command command, ICommandProducer producer)
        {
            var amplifier = producer as KAmplifier;
            return amplifier != null && !amplifier.IsInitializing && !amplifier.IsRealigning;
        }

        /// <summary>
        /// Guard for the preset-name query: same as CanInvokeGetName plus SupportsPresetLocking,
        /// which is true for unknown firmware.
        /// </summary>
        public static bool CanInvokeGetPresetName(Command command, ICommandProducer producer)
        {
            var amplifier = producer as KAmplifier;
            return amplifier != null && !amplifier.IsInitializing && !amplifier.IsRealigning && amplifier.SupportsPresetLocking;
        }


        /// <summary>
        /// Default layout is one KModule with two KChannels; many methods below cast
        /// Modules[0].Channels[0] and [1] to KChannel and rely on this shape.
        /// </summary>
        public KAmplifier(BaseKModel model, Nullable<Guid> id) : this(model, id, new KModule[] { new KModule(new KChannel[] { new KChannel(), new KChannel() }) })
        {
        }

        /// <summary>
        /// Recomputes the AES3 network entry when either the communication address or the board
        /// list changes, since both feed the condition in UpdateAvailablePortProtocols.
        /// </summary>
        private void kAmplifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CommunicationAddress":
                case "InstalledBoards":
                    UpdateAvailablePortProtocols();
                    break;
            }
        }

        /// <summary>
        /// Each change of the Touched remote state calls IdentifyMySelf.
        /// </summary>
        private void Touched_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                this.IdentifyMySelf();
            }
        }

        /// <summary>
        /// Resets per-instance state after base initialization: the counter starts null so the
        /// first status is accepted, and the board list starts empty so HasKAESOP is initially
        /// true.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            m_LastRefresh = DateTime.MinValue;
            m_ModificationsCounter = null;
            m_InstalledBoards = new List<byte>();
            this.LockedPresets = 0;

            KAESOP = new Kaesop();
        }

        /// <summary>
        /// Maps each operation type to its handler; the base registrations stay in place and these
        /// add the name, KAESOP, locking, groups, preset-name and lock-status handlers.
        /// </summary>
        protected override void RegisterOperations()
        {
            base.RegisterOperations();
            Register(typeof (UpdateName), UpdateNameOperationHandler);
            Register(typeof(Common.Operations.KAESOP.UpdateStatus), UpdateKAESOPStatusOperationHandler);
            Register(typeof(Common.Operations.KAESOP.UpdateParameters), UpdateKAESOPParametersOperationHandler);
            Register(typeof(UpdateGeneralLocking), UpdateGeneralLockingOperationHandler);
            Register(typeof(UpdateGroupsData), UpdateGroupsDataOperationHandler);
            Register(typeof(UpdateBaseGroupData), UpdateBaseGroupDataOperationHandler);
            Register(typeof(Common.Operations.KFRONT.UpdatePresetName), UpdatePresetNameOperationHandler);
            Register(typeof(Common.Operations.KFRONT.GetLockStatus), UpdateLockStatusOperationHandler);
        }

        /// <summary>
        /// The amplifier temperature takes the highest remote temperature among all modules
        /// whenever one of them changes.
        /// </summary>
        private void ModuleTemperature_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                this.Temperature.UpdateRemoteState(this.Modules.Max(x => x.Temperature.RemoteState));
            }
        }

        /// <summary>
        /// Keeps PlayingPresetName in step with the device's current preset name.
        /// </summary>
        private void CurrentPresetName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                this.PlayingPresetName = this.CurrentPresetName.RemoteState;
            }
        }

        protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            // The name component sends SetName with the 200 ms delay when edited and is editable
            // only outside initialization.
            return new RemoteableComponent.WithCommand<string>(
                this,
                Model.GetStateDetails<StateDetails<string>>(DeviceNameStateDescriptor.Instance),
                value =>
                    {
                        InvokeCommand(new SetName(value), m_InvokeDelay);
                    },
                IsNotInitializing,
                "Current device name"
                );
        }

        /// <summary>
        /// Builds the alarm sentries lazily from the first module only: four boolean health flags,
        /// temperature, protection for both channels, and the AES3 alarm when KAESOP is present.
        /// </summary>
        public override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            var module = (KModule)this.Modules[0];
            if(module!=null)
            {
                yield return new AlarmSentry(module.ClockActive, AlarmSentry.NotBoolEvaluator, LocalizationManager.GetResource(TextKeysAudioModels.Clock));
                yield return new AlarmSentry(module.BoostOk, AlarmSentry.NotBoolEvaluator, LocalizationManager.GetResource(TextKeysAudioModels.Boost));
                yield return new AlarmSentry(module.VAuxOk, AlarmSentry.NotBoolEvaluator, LocalizationManager.GetResource(TextKeysAudioModels.VAux));
                yield return new AlarmSentry(module.IGBTOk, AlarmSentry.NotBoolEvaluator, LocalizationManager.GetResource(TextKeysAudioModels.IGBT));
                yield return new AlarmSentry(module.Temperature, value =>
                {
                    // Worked case: a temperature at or below the low threshold falls through both
                    // branches and reports Clear.
                    double temp = (double)value;
                    // A value exactly equal to the high threshold is reported as Error.
                    if (temp > Amplifier.TemperatureLowThreshold && temp < Amplifier.TemperatureHighThreshold)
                        return AlarmSeverity.Warning;
                    else if (temp >= Amplifier.TemperatureHighThreshold)
                        return AlarmSeverity.Error;
                    return AlarmSeverity.Clear;
                }, LocalizationManager.GetResource(Common.Localization.AudioCommonTextKeys.Temperature));
                // Any protection state other than None is an Error for channel A; the next sentry
                // applies the same rule to channel B.
                yield return new AlarmSentry(module.Channels[0].Protection, value =>
                {
                    ProtectionType temp = (ProtectionType)value;
                    return (temp == ProtectionType.None ? AlarmSeverity.Clear : AlarmSeverity.Error);
                }, LocalizationManager.GetResource(Common.Localization.AudioCommonTextKeys.Protection));

                yield return new AlarmSentry(module.Channels[1].Protection, value =>
                {
                    ProtectionType temp = (ProtectionType)value;
                    return (temp == ProtectionType.None ? AlarmSeverity.Clear : AlarmSeverity.Error);
                }, LocalizationManager.GetResource(Common.Localization.AudioCommonTextKeys.Protection));

                if (this.HasKAESOP)
                {
                    // Watches five components; the property-name array is positional, so each name
                    // belongs to the component at the same index and the values reach AES3Alarm in
                    // this order.
                    yield return new AlarmSentry(new INotifyPropertyChanged[] { InputRouting, KAESOP.InputRouting, KAESOP.AES3StreamRear.SignalPresence, KAESOP.AES3Stream1.SignalPresence, KAESOP.AES3Stream2.SignalPresence }, new[] { "EditableState", "EditableState", "RemoteState", "RemoteState", "RemoteState" }, AES3Alarm, LocalizationManager.GetResource(TextKeysAudioModels.AES3));
                }
            }
        }

        /// <summary>
        /// Receives the five watched values as an object array in the order they were registered:
        /// amplifier input routing, KAESOP AES3 routing, rear, stream 1 and stream 2 signal
        /// presence.
        /// </summary>
        private static AlarmSeverity AES3Alarm(object value)
        {
            var ar = value as object[];
            var state = AlarmSeverity.Clear;
            if (ar != null)
            {
                var state0 = (InputRouting)ar[0];
                // Only digital routing can raise the alarm; analog routing, or a non-array value,
                // stays Clear.
                if (state0 == InputRouting.Digital)
                {
                    var state1 = (AES3InputRouting)ar[1];
                    // Error when the selected stream has no signal, e.g. Stream2 routed while the
                    // stream 2 presence value ar[4] is false; ar[2] is not consulted.
                    if ((state1 == AES3InputRouting.Stream1 && !(bool)ar[3]) || (state1 == AES3InputRouting.Stream2 && !(bool)ar[4]))
                    {
                        state = AlarmSeverity.Error;
                    }
                }
            }
            return state;
        }

        /// <summary>
        /// Used as the editability predicate of the name component.
        /// </summary>
        protected internal bool IsNotInitializing()
        {
            return !IsInitializing;
        }

        /// <summary>
        /// Initializes the KAESOP child, subscribes to its four network settings so the AES3 entry
        /// follows their remote states, and computes the entry once; DisposeComponents removes
        /// these subscriptions.
        /// </summary>
        protected override void InitializeChildren()
        {
            base.InitializeChildren();
            this.KAESOP._Initialize(this);
            this.KAESOP.AddressingMode.PropertyChanged += netInterfaceComponent_PropertyChanged;
            this.KAESOP.IPAddress.PropertyChanged += netInterfaceComponent_PropertyChanged;
            this.KAESOP.SubnetMask.PropertyChanged += netInterfaceComponent_PropertyChanged;
            this.KAESOP.NetworkGateway.PropertyChanged += netInterfaceComponent_PropertyChanged;
            UpdateAvailablePortProtocols();
        }

        private void netInterfaceComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                this.UpdateAvailablePortProtocols();
            }
        }

        /// <summary>
        /// OnOff is one of the three inputs of IsPresetManagementAvailable, so its remote changes
        /// re-announce that property.
        /// </summary>
        private void OnOff_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("RemoteState"))
            {
                OnPropertyChanged("IsPresetManagementAvailable");
            }
        }
        /// <summary>
        /// Same as OnOff_PropertyChanged for the hardware power state, the second input of
        /// IsPresetManagementAvailable.
        /// </summary>
        private void OnOffHardware_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("RemoteState"))
            {
                OnPropertyChanged("IsPresetManagementAvailable");
            }
        }

        /// <summary>
        /// Clearing the board list makes HasKAESOP true again until the next status report fills
        /// it.
        /// </summary>
        protected override void OnUnlinked()
        {
            base.OnUnlinked();
            m_InstalledBoards.Clear();
            OnPropertyChanged("InstalledBoards");
        }

        /// <summary>
        /// Invalidates the locally owned remote states, and clears the counter so the first status
        /// after the link returns is applied regardless of the counters.
        /// </summary>
        protected override void OnLinkDown()
        {
            base.OnLinkDown();

            AllowRemoteStatesRefresh();

            Auxiliary5Voltages.InvalidateRemoteState();
            HubVoltage.InvalidateRemoteState();
            InputRouting.InvalidateRemoteState();
            MainsCurrent.InvalidateRemoteState();
            MainsVoltage.InvalidateRemoteState();
            MaxMainsCurrent.InvalidateRemoteState();
            ShowName.InvalidateRemoteState();

            this.InputGainLocking.InvalidateRemoteState();
            this.OutputLocking.InvalidateRemoteState();
            this.MiscellaneousLocking.InvalidateRemoteState();
            this.GeneralLockCode.InvalidateRemoteState();

            KAESOPBackupSignalNeed.InvalidateRemoteState();

            // Touched is forced to false before invalidation, so its remote state is false rather
            // than the last reported value.
            this.Touched.UpdateRemoteState(false);
            this.Touched.InvalidateRemoteState();

            this.OnOffHardware.InvalidateRemoteState();

            // Lets the KAESOP child invalidate its own components.
            KAESOP._OnLinkDown();
        }

        /// <summary>
        /// The three capability flags depend on FirmwareVersion, so they are re-announced whenever
        /// it changes.
        /// </summary>
        protected override void OnFirmwareVersionChanged()
        {
            base.OnFirmwareVersionChanged();
            OnPropertyChanged("SupportsPresetLocking");
            OnPropertyChanged("SupportsIdentification");
            OnPropertyChanged("SupportsGroupsOnboard");
        }

        /// <summary>
        /// Wraps all initialization sub-commands in a single KAmplifierInitializationCommand.
        /// </summary>
        protected override Command GetInitializationCommand()
        {
            return new KAmplifierInitializationCommand(this, GetInitializationSubCommands().ToArray());
        }

        /// <summary>
        /// Order: name, then the name of preset slot 255 in Story memory (the slot whose reply
        /// updates CurrentPresetName), then the base commands, then lock status only when slot
        /// locking is supported.
        /// </summary>
        protected override IEnumerable<Command> GetInitializationSubCommands()
        {
            yield return new GetName();
            yield return new GetPresetName(MemoryTypeEnum.Story, 255);

            foreach (Command baseCommand in GetBaseInitializationSubCommands())
                yield return baseCommand;

            if (SupportsPresetSlotLocking)
            {
                yield return new GetLockStatus();
            }
        }

        /// <summary>
        /// Gives the iterator above access to the base implementation, which cannot be called with
        /// base from inside a yield-based method.
        /// </summary>
        private IEnumerable<Command> GetBaseInitializationSubCommands()
        {
            return base.GetInitializationSubCommands();
        }

        /// <summary>
        /// Pushes the editable states back to the device: K parameters for both channels, name and
        /// visibility, input routing, base commands, KAESOP commands when present, and finally
        /// locking, which is set and then read back.
        /// </summary>
        protected override IEnumerable<Command> GetRealignSubCommands()
        {
            var cha = (KChannel)this.Modules[0].Channels[0];
            var chb = (KChannel)this.Modules[0].Channels[1];

            // Gains, voltages and the mains current limit are narrowed to byte and the idle time
            // to UInt16, so editable values must already lie in those ranges.
            yield return new SetKParameters(
                (byte)cha.InputGain.EditableState,
                (byte)chb.InputGain.EditableState,
                cha.ClipLimiterEnable.EditableState,
                chb.ClipLimiterEnable.EditableState,
                cha.GateEnable.EditableState,
                chb.GateEnable.EditableState,
                (byte)cha.MaxOutputVoltage.EditableState,
                (byte)chb.MaxOutputVoltage.EditableState,
                (byte)MaxMainsCurrent.EditableState,
                (UInt16)((KModule)this.Modules[0]).IdleTime.EditableState
                );

            yield return new SetName(this.RemoteableName.EditableState, ShowName.EditableState);

            yield return GetInputRoutingCommand();

            foreach (Command realignCommand in GetBaseRealignSubCommands())
                yield return realignCommand;

            if (this.HasKAESOP)
                foreach (Command realignCommand in KAESOP._GetRealignSubCommands())
                    yield return realignCommand;


            // The general locking is written and then queried, so UpdateGeneralLocking refreshes
            // the remote states with what the device accepted.
            if (SupportsPresetLocking)
            {
                yield return new SetGeneralLocking(GetGeneralLockingParameters());
                yield return new GetGeneralLocking();
            }
        }

        /// <summary>
        /// Same base-call bridge as GetBaseInitializationSubCommands, for realign.
        /// </summary>
        private IEnumerable<Command> GetBaseRealignSubCommands()
        {
            return base.GetRealignSubCommands();
        }

        /// <summary>
        /// Overridable so derived models can send a different routing command during realign.
        /// </summary>
        protected virtual Command GetInputRoutingCommand()
        {
            return new SetInputRouting(this.InputRouting.EditableState);
        }

        /// <summary>
        /// Internal bridge that lets other types in the assembly read the locking parameters built
        /// by the virtual method.
        /// </summary>
        internal GeneralLockingParametersCollection _GetGeneralLockingParameters()
        {
            return GetGeneralLockingParameters();
        }

        /// <summary>
        /// Collects the editable locking states; input routing contributes its editable locking
        /// flag rather than its routing value.
        /// </summary>
        protected virtual GeneralLockingParametersCollection GetGeneralLockingParameters()
        {
            var coll = new GeneralLockingParametersCollection();

            coll.InputGain = this.InputGainLocking.EditableState;
            coll.InputRouting = this.InputRouting.EditableLocking;
            coll.OutputSettings = this.OutputLocking.EditableState;
            coll.GeneralLockCode = GeneralLockCode.EditableState;
            coll.MiscellaneousSettings = this.MiscellaneousLocking.EditableState;

            return coll;
        }

        #region Device Modifications Counter methods

        /// <summary>
        /// Stores the incoming counter only when either side is null or the stored value is lower
        /// per WraparoundCompareTo; passing null always clears it. Example: stored 10 and incoming
        /// 9 leaves 10; incoming 11 stores 11.
        /// </summary>
        private void SetModificationsCounter(Nullable<ushort> counter)
        {
            lock (m_ModificationsSyncRoot)
            {
                if (!m_ModificationsCounter.HasValue || !counter.HasValue ||
                    m_ModificationsCounter.Value.WraparoundCompareTo(counter.Value) < 0)
                {
                    m_ModificationsCounter = counter;
                }
            }
        }

        /// <summary>
        /// Advances the stored counter after a locally invoked command; while it is null nothing
        /// happens, so tracking resumes only once a status supplies a value.
        /// </summary>
        private void UpdateModificationCounter()
        {
            lock (m_ModificationsSyncRoot)
            {
                if (m_ModificationsCounter.HasValue)
                {
                    m_ModificationsCounter = m_ModificationsCounter.Value.WraparoundIncrement();
                }
            }
        }
        #endregion

        /// <summary>
        /// Clearing the counter lets the next status overwrite every remote state; the KAESOP child
        /// resets its own tracking too.
        /// </summary>
        protected virtual void AllowRemoteStatesRefresh()
        {
            SetModificationsCounter(null);
            KAESOP._AllowRemoteStatesRefresh();
        }

        /// <summary>
        /// Uses the 200 ms delay and the RESET_DEADLINE flag.
        /// </summary>
        public new DelayedInvokeResult InvokeCommandAndUpdateCounter(Command command)
        {
            return InvokeCommandAndUpdateCounter(command, m_InvokeDelay, RESET_DEADLINE);
        }
        public new DelayedInvokeResult InvokeCommandAndUpdateCounter(Command command, TimeSpan delay, bool resetDeadline)
        {
            // The counter advances only when the command was invoked immediately or as a deferred
            // invocation; other results leave it unchanged.
            var result = base.InvokeCommand(command, delay, resetDeadline);
            if (result == DelayedInvokeResult.CommandInvoked || result == DelayedInvokeResult.DeferredCommandInvoked)
            {
                UpdateModificationCounter();
            }
            return result;
        }


        /// <summary>
        /// Compares against the editable lock code, not the last value reported by the device.
        /// </summary>
        public bool CheckGeneralLockCode(UInt16 lockCode)
        {
            return lockCode == this.GeneralLockCode.EditableState;
        }

        /// <summary>
        /// Asks subscribers for a generator through a shared event-args object; false when nobody
        /// is subscribed, nobody handled it, or the generator is null.
        /// </summary>
        public bool TryGetGenerator(out IEntityGenerator generator)
        {
            if (GeneratorNeeded != null)
            {
                var args = new EntityGeneratorNeededEventArgs();
                GeneratorNeeded(this, args);
                if (args.Handled && args.Generator != null)
                {
                    generator = args.Generator;
                    return true;
                }
            }

            generator = null;
            return false;
        }

        /// <summary>
        /// After base handling, when firmware supports onboard groups, both channels store their
        /// groups on the device.
        /// </summary>
        protected override void OnInitializationSucceeded(InitializationSucceededEventArgs args, bool wasDesynchronized)
        {
            base.OnInitializationSucceeded(args, wasDesynchronized);
            
            if (SupportsGroupsOnboard)
            {
                ((KChannel)this.Modules[0].Channels[0]).SaveGroupsOnBoard(true);
                ((KChannel)this.Modules[0].Channels[1]).SaveGroupsOnBoard(true);
            }
        }

        /// <summary>
        /// Sent with a one-second delay and only when not initializing, onboard groups are
        /// supported and the hardware reports on; otherwise the call does nothing.
        /// </summary>
        public void SaveGroupsOnBoard(ChannelIdentifier channel, GroupsParametersCollection parameters)
        {
            if (!IsInitializing && SupportsGroupsOnboard && OnOffHardware.RemoteState)
            {
                InvokeCommand(new SetGroupsData(channel, parameters), TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// Same guards as SaveGroupsOnBoard, for a single group slot; the extra true argument is
        /// passed through to InvokeCommand.
        /// </summary>
        public void SaveGroupOnBoard(ChannelIdentifier channel, UInt16 slot, GroupParametersCollection parameters)
        {
            if (!IsInitializing && SupportsGroupsOnboard && OnOffHardware.RemoteState)
            {
                InvokeCommand(new SetBaseGroupData(channel, slot, parameters), true, TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// Resynchronization goes through the counter-tracking path, so status reports older than
        /// this change are ignored.
        /// </summary>
        protected override void OnResynchronizeOnOff(bool value)
        {
            InvokeCommandAndUpdateCounter(new SetOnOff(value));
        }

        protected virtual void OnResynchronizeInputRouting(InputRouting value)
        {
            InvokeCommandAndUpdateCounter(new SetInputRouting(value));
        }

        /// <summary>
        /// Re-announces IsGeneralPresetLocked when the editable lock code changes.
        /// </summary>
        private void OnGeneralLockCodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                OnPropertyChanged("IsGeneralPresetLocked");
            }
        }

        #region Overrides

        #region Operation Handlers

        protected override bool OnUpdateStatusOperation(UpdateStatus operation)
        {
            // Touched and hardware power are updated before the counter check, so they follow
            // every status, even one that is otherwise discarded.
            var status = (AdvancedAudioDeviceStatus)operation.Status;

            this.Touched.UpdateRemoteState(status.HasBeenTouched);
            this.OnOffHardware.UpdateRemoteState(status.IsHardwareOn);

            ushort counter;
            // Counter slot 0 carries the modifications counter; a status without it yields null,
            // which CheckCanModify always accepts.
            var counterValue = status.Counters.TryGetValue(0, out counter) ? (Nullable<ushort>)counter : null;

            var refreshTimeout = GetMaximumRefreshDelay();
            // Example: after a local command the stored counter is 11; a status reporting 10 fails
            // the check and is dropped, and one reporting 11 is applied.
            if ((refreshTimeout != null && DateTime.Now - m_LastRefresh > refreshTimeout) || CheckCanModify(counterValue))
            {
                SetModificationsCounter(counterValue);
                m_LastRefresh = DateTime.Now;
                if (base.OnUpdateStatusOperation(operation))
                {
                    InputRouting.UpdateRemoteState(status.InputRouting);
                    // The board list is replaced only when it is empty or its size changed, and
                    // only then is InstalledBoards announced.
                    if (m_InstalledBoards.Count == 0 || m_InstalledBoards.Count != status.Components.Count)
                    {
                        m_InstalledBoards.Clear();
                        m_InstalledBoards.AddRange(status.Components);
                        this.OnPropertyChanged("InstalledBoards");
                    }
                    // Encodes mains presence as 1 phase when present and -1 otherwise.
                    this.MainsPhases.UpdateRemoteState(MainsPresence.RemoteState ? 1 : -1);
                    this.MaxMainsCurrent.UpdateRemoteState(status.MaxMainsCurrent);
                    this.KAESOPBackupSignalNeed.UpdateRemoteState(status.IsKAESOPBackupSignalNeeded);

                    // Without KAESOP the status counts as handled; with it, the result depends on
                    // the KAESOP status handler.
                    return !HasKAESOP || this.KAESOP._UpdateStatusOperationHandler(operation);
                }
            }
            return false;
        }

        /// <summary>
        /// Internal bridge to the counter check for other types in the assembly.
        /// </summary>
        internal bool _CheckCanModify(Nullable<ushort> counter)
        {
            return CheckCanModify(counter);
        }
        /// <summary>
        /// True when either counter is null or the stored value is not ahead of the incoming one
        /// (compare result at most zero); equal values pass, unlike SetModificationsCounter, which
        /// needs a strictly higher incoming value.
        /// </summary>
        protected bool CheckCanModify(Nullable<ushort> counter)
        {
            lock (m_ModificationsSyncRoot)
            {
                return
                    !m_ModificationsCounter.HasValue || !counter.HasValue ||
                    m_ModificationsCounter.Value.WraparoundCompareTo(counter.Value) <= 0;
            }
        }

        /// <summary>
        /// A rejected command clears the counter so the next status restores the device's real
        /// states.
        /// </summary>
        protected override bool OnReportRejectOperation(ReportReject operation)
        {
            AllowRemoteStatesRefresh();
            return base.OnReportRejectOperation(operation);
        }

        /// <summary>
        /// Casts the generic operation and forwards it to the overridable handler.
        /// </summary>
        private bool UpdateNameOperationHandler(Operation operation)
        {
            var name = (UpdateName)operation;
            return OnUpdateNameOperation(name);
        }

        protected virtual bool OnUpdateNameOperation(UpdateName operation)
        {
            // An empty or null reported name does not overwrite the remote state; instead the
            // local Name is copied into the editable state.
            if (string.IsNullOrEmpty(operation.Name))
            {
                this.RemoteableName.EditableState = this.Name;
            }
            else
            {
                this.RemoteableName.UpdateRemoteState(operation.Name);
            }
            this.ShowName.UpdateRemoteState(operation.IsShown);
            return true;
        }

        /// <summary>
        /// Both steps must succeed; the KAESOP handler is skipped if the overridable one returns
        /// false.
        /// </summary>
        private bool UpdateKAESOPStatusOperationHandler(Operation operation)
        {
            var op = (Common.Operations.KAESOP.UpdateStatus)operation;
            return OnUpdateKAESOPStatusOperation(op) && KAESOP._UpdateKAESOPStatusOperationHandler(op);
        }

        protected virtual bool OnUpdateKAESOPStatusOperation(Common.Operations.KAESOP.UpdateStatus operation)
        {
            return true;
        }

        /// <summary>
        /// Same pattern for KAESOP parameters: the overridable hook first, then the child board
        /// handler.
        /// </summary>
        private bool UpdateKAESOPParametersOperationHandler(Operation operation)
        {
            var op = (Common.Operations.KAESOP.UpdateParameters)operation;
            return OnUpdateKAESOPParametersOperation(op) && KAESOP._UpdateBoardParametersOperationHandler(op);
        }

        protected virtual bool OnUpdateKAESOPParametersOperation(Common.Operations.KAESOP.UpdateParameters operation)
        {
            return true;
        }

        /// <summary>
        /// Publishes the extra voltage readings only when the base handler accepted the operation.
        /// </summary>
        protected override bool OnUpdateVoltagesOperation(UpdateVoltages operation)
        {
            if (base.OnUpdateVoltagesOperation(operation))
            {
                var status = (AdvancedVoltagesStatus)operation.Status;

                this.Auxiliary5Voltages.UpdateRemoteState(status.Auxiliary5Voltages);
                this.MainsVoltage.UpdateRemoteState(status.MainsVoltage);
                this.MainsCurrent.UpdateRemoteState(status.MainsCurrent);
                double vol = status.ExternalVoltage;
                // Example: an external reading of 5.5 is published as 0, while 12.0 is published
                // unchanged.
                if (vol <= MIN_VOLTAGE)
                {
                    vol = 0;
                }
                this.HubVoltage.UpdateRemoteState(vol);
                return true;
            }
            return false;
        }

        private bool UpdateGeneralLockingOperationHandler(Operation operation)
        {
            var op = (UpdateGeneralLocking)operation;
            // The single pipe evaluates every module's handler even after one returns true; the
            // result is true if any module handled it, provided the amplifier-level update
            // succeeded first.
            return OnUpdateGeneralLockingOperation(op) && this.Modules.Aggregate(false, (current, module) => current | ((KModule)module)._UpdateGeneralLockingOperationHandler(op));
        }

        protected virtual bool OnUpdateGeneralLockingOperation(UpdateGeneralLocking operation)
        {
            this.InputGainLocking.UpdateRemoteState(operation.Parameters.InputGain);
            this.OutputLocking.UpdateRemoteState(operation.Parameters.OutputSettings);
            this.MiscellaneousLocking.UpdateRemoteState(operation.Parameters.MiscellaneousSettings);
            this.InputRouting.UpdateRemoteLocking(operation.Parameters.InputRouting);
            // Remembers whether the editable code was zero before the update, so a change in
            // zero-ness can be detected.
            var oldLocked = (this.GeneralLockCode.EditableState == 0);
            this.GeneralLockCode.UpdateRemoteState(operation.Parameters.GeneralLockCode);
            // Raises IsGeneralPresetLocked only when the new remote code's zero-ness differs from
            // the old editable one, e.g. 0 before and 1234 after.
            if ((this.GeneralLockCode.RemoteState == 0) ^ oldLocked)
            {
                OnPropertyChanged("IsGeneralPresetLocked");
            }
            return true;
        }

        private bool UpdateLockStatusOperationHandler(Operation operation)
        {
            // With a lock state of 1, LockedPresets takes the reported section size; any other
            // state resets it to 0.
            var op = (Common.Operations.KFRONT.GetLockStatus)operation;
            if(op != null)
            {
                this.LockedPresets = op.LockState == 1 ? op.LockedSectionSize : 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casts and forwards to the overridable groups handler, which accepts the operation by
        /// default.
        /// </summary>
        private bool UpdateGroupsDataOperationHandler(Operation operation)
        {
            var op = (UpdateGroupsData)operation;
            return OnUpdateGroupsDataOperation(op);
        }

        protected virtual bool OnUpdateGroupsDataOperation(UpdateGroupsData operation)
        {
            return true;
        }

        /// <summary>
        /// Casts and forwards to the overridable base-group handler, which accepts the operation by
        /// default.
        /// </summary>
        private bool UpdateBaseGroupDataOperationHandler(Operation operation)
        {
            var op = (UpdateBaseGroupData)operation;
            return OnUpdateBaseGroupDataOperation(op);
        }

        protected virtual bool OnUpdateBaseGroupDataOperation(UpdateBaseGroupData operation)
        {
            return true;
        }

        /// <summary>
        /// Casts and forwards to the overridable preset-name handler.
        /// </summary>
        private bool UpdatePresetNameOperationHandler(Operation operation)
        {
            var op = (Common.Operations.KFRONT.UpdatePresetName)operation;
            return OnUpdatePresetNameOperation(op);
        }

        protected virtual bool OnUpdatePresetNameOperation(Common.Operations.KFRONT.UpdatePresetName operation)
        {
            // Only the reply for id 255, the one requested during initialization, updates the
            // current preset name; the modified flag is taken from every reply.
            if (operation.Id == 255)
            {
                CurrentPresetName.UpdateRemoteState(operation.Name);
            }
            CurrentPresetModified.UpdateRemoteState(operation.IsCurrentPresetModified);
            return true;
        }

        #endregion

        #region Base

        /// <summary>
        /// Base-call bridge used by the iterator below.
        /// </summary>
        private IEnumerable<IComponentContainer> GetBaseChildren()
        {
            return base.GetChildren();
        }
        /// <summary>
        /// The KAESOP child is always listed, after the base children, whether or not the board is
        /// installed.
        /// </summary>
        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            foreach (IComponentContainer child in GetBaseChildren())
                yield return child;
            yield return KAESOP;           
        }

        /// <summary>
        /// Base-call bridge used by the iterator below.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }
        /// <summary>
        /// Appends the amplifier-level components to the base ones, so they take part in the same
        /// component-wide processing.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (IComponent component in GetBaseComponents())
                yield return component;

            yield return this.Auxiliary5Voltages;
            yield return this.HubVoltage;
            yield return InputRouting;
            yield return MainsCurrent;
            yield return MainsVoltage;
            yield return MaxMainsCurrent;
            yield return ShowName;

            yield return this.InputGainLocking;
            yield return this.OutputLocking;
            yield return this.MiscellaneousLocking;
            yield return this.GeneralLockCode;

            yield return this.KAESOPBackupSignalNeed;

            yield return this.OnOffHardware;

            yield return this.CurrentPresetName;
            yield return this.CurrentPresetModified;
        }

        #endregion

        #endregion

        #region ISupportPresetLoad implementation

        /// <summary>
        /// Wraps a bare number as a Story-memory entry with an empty name; the number is narrowed
        /// to byte.
        /// </summary>
        public void PresetLoad(int presetNumber)
        {
            var preset = new PresetEntry(MemoryTypeEnum.Story, (byte)presetNumber, string.Empty);
            PresetLoad(preset);
        }

        public void PresetLoad(PresetEntry preset)
        {
            // Loads the preset and reads its base values back; true is passed through to
            // InvokeCommand.
            InvokeCommand(new LoadPresetAndReadBaseValues(preset.MemoryType, preset.Id), true);
        }

        /// <summary>
        /// Allowed when the number does not exceed the family's maximum and the link is active.
        /// </summary>
        public bool CanPresetLoad(int presetNumber)
        {
            int presetMaxNumber = this.Model.DeviceFamily.GetMaxNumberOfPresets();

            return presetNumber <= presetMaxNumber && IsLinkActive;
        }

        /// <summary>
        /// No-op preset load callbacks.
        /// </summary>
        public void OnPresetLoading(PresetEntry preset) { }
        public void OnPresetLoading(int presetNumber) { }

        public void OnPresetLoaded(PresetEntry preset, bool result) { }


        #endregion

        #region ISupportPresetSave implementation


        /// <summary>
        /// Same rule as CanPresetLoad; moduleId is not used.
        /// </summary>
        public bool CanPresetSave(int presetNumber, int moduleId = 0)
        {
            int presetMaxNumber = this.Model.DeviceFamily.GetMaxNumberOfPresets();

            return presetNumber <= presetMaxNumber && IsLinkActive;
        }

        /// <summary>
        /// Silently returns when saving is not allowed; otherwise the entry takes the playing
        /// preset name.
        /// </summary>
        public void PresetSave(int presetNumber)
        {
            if (!CanPresetSave(presetNumber)) return;

            var preset = new PresetEntry(MemoryTypeEnum.Story, (byte)presetNumber, string.Empty);
            preset.Name = this.PlayingPresetName;
            PresetSave(preset);
        }

        /// <summary>
        /// Sends each channel's output attenuation negated and narrowed to short together with its
        /// mute state; for example an attenuation of 6 is sent as -6.
        /// </summary>
        public void PresetSave(PresetEntry preset)
        {
            InvokeCommand(new EnhancedSaveCurrentPreset(
                preset.MemoryType, 
                preset.Id, 
                preset.Name,
                (short)-((KChannel)Modules[0].Channels[0]).OutputAttenuation.BaseEditableState,
                Modules[0].Channels[0].Mute.BaseEditableState,
                (short)-((KChannel)Modules[0].Channels[1]).OutputAttenuation.BaseEditableState,
                Modules[0].Channels[1].Mute.BaseEditableState
                ), m_InvokeDelay );
        }

        /// <summary>
        /// No-op preset save callbacks.
        /// </summary>
        public void OnPresetSaving(PresetEntry preset) { }
        public void OnPresetSaving(int presetNumber) { }

        public void OnPresetSaved(PresetEntry preset, bool result) { }

        #endregion

        #region ISynchronizableComponent Members
        /// <summary>
        /// Before base handling, drops the entries that only concern the KAESOP board when it is
        /// absent, so they are not reported as desynchronized.
        /// </summary>
        protected override void DesynchronizedComponentConfirmation(ThreadSafeList<DesynchronizationEntry> desynchronizedEntries)
        {
            // Copy DesynchronizedEntries to a temporary array that it is possible to modify it
            DesynchronizationEntry[] entries = new DesynchronizationEntry[desynchronizedEntries.ToArray().Length];
            desynchronizedEntries.ToArray().CopyTo(entries, 0);

            foreach (DesynchronizationEntry entry in entries)
            {
                if (!HasKAESOP)
                {
                    // InputRouting and KAESOP: if the KAESOP is not present mark it as Ok
                    if (entry.Description.EndsWith(InputRoutingStateDescriptor.Instance.Name) ||
                        entry.Description.ToUpper().Contains("KAESOP"))
                    {
                        entry.Component.SetSynchronization(StateSynchronization.Ok);
                        desynchronizedEntries.Remove(entry);
                    }
                }
            }

            base.DesynchronizedComponentConfirmation(desynchronizedEntries);
        }

        #endregion

        #region ISupportPresetLock implementation

        /// <summary>
        /// Preset locking is always reported as available here.
        /// </summary>
        public bool CanPresetLock()
        {
            return true;
        }

        /// <summary>
        /// Locked slots form a prefix from id 0: with LockedPresets 3, ids 0 to 2 are locked and id
        /// 3 is not; without slot-locking support nothing is locked.
        /// </summary>
        public bool PresetIsLocked(int moduleId, int presetId)
        {
            if(this.SupportsPresetSlotLocking && presetId+1 <= LockedPresets)
                return true;
            return false;
        }
        #endregion

        #region ISupportPresetImport implementation

        /// <summary>
        /// Import is rejected with an exception, even though the CanPresetImport overloads report
        /// true.
        /// </summary>
        public void PresetImport(PresetEntry preset)
        {
            throw new NotImplementedException("KSeries must be converted into IPresetManageable");
        }

        /// <summary>
        /// Always true for any module or slot; the import methods themselves throw.
        /// </summary>
        public bool CanPresetImport()
        {
            return true;
        }

        public bool CanPresetImport(int moduleIndex)
        {
            return true;
        }

        public bool CanPresetImport(int moduleIndex, int slotIndex)
        {
            return true;
        }

        public void PresetImport(PresetEntry preset, string presetUnlockingPassword)
        {
            throw new NotImplementedException("KSeries must be converted into IPresetManageable");
        }

        #endregion

        #region Preset Library

        /// <summary>
        /// When the applied status registry carries the device name, the playing preset name
        /// becomes "Copy of X" for a copy and "Imported from X" otherwise.
        /// </summary>
        protected override void InnerSetStatus(DalroVio.Entities.BaseStatus status, StatusOperation operation = StatusOperation.DeviceSetStatus)
        {
            base.InnerSetStatus(status, operation);
            if (status.Registry.ContainsKey("Amplifier_Currentdevicename"))
            {
                PlayingPresetName = string.Format("{1} {0}", status.Registry["Amplifier_Currentdevicename"], operation == StatusOperation.CopyInfo ? "Copy of" : "Imported from");
            }
        }

        /// <summary>
        /// Link state is one of the three inputs of IsPresetManagementAvailable, so it is
        /// re-announced before the base reacts.
        /// </summary>
        protected override void OnLinkStateChanged()
        {
            OnPropertyChanged("IsPresetManagementAvailable");
            base.OnLinkStateChanged();
        }

        public bool IsPresetManagementAvailable
        {
            get
            {
                // Requires the reported on state, the hardware on state and an active link all at
                // once.
                return OnOff.RemoteState && OnOffHardware.RemoteState && IsLinkActive;
            }
        }

        #endregion

        #region IProvideMainsLimit implementation
        
        /// <summary>
        /// Exposes the writable mains current limit under the interface name.
        /// </summary>
        public IRemoteableComponent<double> MainsCurrentLimit { get { return this.MaxMainsCurrent; } }

        #endregion

        #region IProvideHistoryMonitor implementation

        /// <summary>
        /// No common plot group is provided.
        /// </summary>
        public PlotGroup GenerateCommonPlotGroup()
        {
            return null;
        }
        /// <summary>
        /// One voltage-meter wrapper per channel of every module, keyed by the channel's global
        /// index.
        /// </summary>
        protected override void InitializeMainOutputMeters(List<MeterComponentWrapper> wrapperList)
        {
            foreach (var module in Modules)
            {
                wrapperList.AddRange(module.Channels.Select(channel => new MeterComponentWrapper(((KChannel)channel).VoltageMeter, channel.GlobalIndex)));
            }
        }

        /// <summary>
        /// Builds one plot wrapper per module titled by its user-facing channel numbers, e.g. "CH
        /// 1-2", holding a module temperature group and one group per channel.
        /// </summary>
        public IList<PlotWrapper> GeneratePlotWrappers()
        {
            var wrappers = new List<PlotWrapper>();

            foreach (var module in this.Modules)
            {
                // module temperature
                PlotWrapper pwp = new PlotWrapper("CH " + String.Join("-", module.Channels.Select(c => c.GlobalIndexForUser)));
                PlotGroup moduleGroup = new PlotGroup("", Color.White);
                moduleGroup.Add(new PlotItem(LocalizationManager.GetResource(Common.Localization.AudioCommonTextKeys.Temperature),
                                    module.Temperature,
                                    Color.FromRgb(222, 182, 0)));
                pwp.Add(moduleGroup);

                foreach (KChannel channel in module.Channels)
                {
                    var chColor = ChannelColors.GetPrimaryColorForChannel(channel.GlobalIndex);
                    var chGroup = new PlotGroup(
                        LocalizationManager.GetResource(Common.Localization.AudioCommonTextKeys.Channel)
                        + " "
                        + channel.GlobalIndexForUser.ToString(),
                        chColor);

                    // Output Voltage
                    var outputVoltage = new PlotItem(LocalizationManager.GetResource(Common.Localization.AudioCommonTextKeys.OutputVoltage),
                        channel.OutputVoltage, Color.CornflowerBlue);
                    chGroup.Add(outputVoltage);

                    // Output Current
                    chGroup.Add(new PlotItem(
                        LocalizationManager.GetResource(Common.Localization.AudioCommonTextKeys.OutputCurrent),
                        channel.OutputCurrent, Color.Magenta));

                    // Output Power
                    double powerMax = Math.Round((Math.Pow(outputVoltage.Generator.Max / 1.41, 2) / 2) / 1000);
                    chGroup.Add(new PlotItem(
                        LocalizationManager.GetResource(Common.Localization.AudioCommonTextKeys.OutputPower),
                        new AdvancedHistoryGenerator(channel.OutputCurrent, channel.OutputVoltage,
                            (a, b) => 0.5 * a * b / (1000), 0, powerMax, UnitMeasure.KiloWatt), Color.SteelBlue));

                    // Load impedance is plotted on a fixed 0 to 25 scale.
                    var loadImpedance = new PlotItem(
                        LocalizationManager.GetResource(Common.Localization.AudioCommonTextKeys.AvgLoadImpendance),
                        new HistoryGenerator<double>(channel.LoadImpedance, 0, 25), Color.DarkCyan);
                    chGroup.Add(loadImpedance);
                    
                    pwp.Add(chGroup);
                }
                wrappers.Add(pwp);
            }

            return wrappers;
        }
        #endregion

        #region IProvideWsMutes member

        /// <summary>
        /// Lists every channel of every module that implements the workspace mute interface.
        /// </summary>
        IEnumerable<ISupportWsMute> IProvideWsMutes.SupportedMutes{get { return this.Modules.SelectMany(module => module.Channels.OfType<ISupportWsMute>()); } }

        #endregion

        #region IProvideNetworkConfig implementation

        private IPAddress m_hypotheticalIP;
        /// <summary>
        /// Raises a change only when the new address differs by Equals.
        /// </summary>
        public IPAddress HypotheticalIP
        {
            get { return m_hypotheticalIP; }
            set
            {
                if (Equals(m_hypotheticalIP, value)) return;

                m_hypotheticalIP = value;
                OnPropertyChanged("HypotheticalIP");
            }
        }

        private bool m_isApplyingNetwork;
        /// <summary>
        /// Raises a change only when the flag actually flips.
        /// </summary>
        public bool IsApplyingNetwork
        {
            get { return m_isApplyingNetwork; }
            set
            {
                if (m_isApplyingNetwork == value) return;

                m_isApplyingNetwork = value;
                OnPropertyChanged("IsApplyingNetwork");
            }
        }

        private IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> m_availablePortProtocols;
        /// <summary>
        /// Represents the available port protocols (in this case it's the AES3 of the device)
        /// NOTE: we use as key `PortProtocol` as well o maintain the compability with Reverb API, where no `Port` stuff has been created.
        /// </summary>
        public IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> AvailablePortProtocols
        {
            get { return m_availablePortProtocols; }
            // Set only by UpdateAvailablePortProtocols; comparison is by Equals, so each newly
            // built dictionary counts as a change.
            private set
            {
                if (Equals(m_availablePortProtocols, value)) return;

                m_availablePortProtocols = value;
                OnPropertyChanged("AvailablePortProtocols");
            }
        }
        
        /// <summary>
        /// Tells consumers to key network settings by protocol.
        /// </summary>
        public bool UsesPortsInsteadOfProtocols { get { return false; } }

        /// <summary>
        /// Blocks for up to 5000 ms on a KAESOP status query; the resulting operation is not used
        /// here.
        /// </summary>
        public void RefreshNetworkingInfos()
        {
            Operation op;
            InvokeCommandSynchronous(new Common.Commands.KAESOP.GetStatus(), out op, 5000, default(CancellationToken));
        }

        /// <summary>
        /// Only AES3 is configurable; any other protocol returns false without sending anything.
        /// </summary>
        public bool SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings)
        {
            if (protocol != PortProtocol.AES3)
                return false;
            return this.KAESOP.SetIPConfiguration(netInterfaceSettings);
        }
        
        /// <summary>
        /// Recomputed on a task: when KAESOP is present and the address is UDP, the dictionary
        /// holds one AES3 entry built from the KAESOP addressing, IP, mask and gateway remote
        /// states; otherwise it is empty.
        /// </summary>
        public void UpdateAvailablePortProtocols()
        {
            TaskFactoryExtensions.StartNewRecursive(Task.Factory, () =>
            {
                if (HasKAESOP && CommunicationAddress != null && CommunicationAddress.AddressType == CommunicationAddressType.UDP)
                {
                    AvailablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>()
                    {
                        {
                            PortProtocol.AES3,
                            new PortProtocolFeatures(
                                new NetInterfaceSettings(
                                    Common.KAESOP.Utilities.ToNetworkRouting(this.KAESOP.AddressingMode.RemoteState),
                                    this.KAESOP.IPAddress.RemoteState, this.KAESOP.SubnetMask.RemoteState,
                                    this.KAESOP.NetworkGateway.RemoteState, null), false, true)
                        }
                    };
                }
                else
                {
                    AvailablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>();
                }
            }, RecursiveInvokeContextKey);
        }
        #endregion

        #region ISupportTuneSystemTest

        /// <summary>
        /// The test mutes are disposed and cleared after the base wrappers.
        /// </summary>
        protected override void disposeComponentsWrappers()
        {
            base.disposeComponentsWrappers();
            m_testSysMutes.DisposeAllThenClear();
        }

        /// <summary>
        /// Fills the test mutes after the base wrappers and announces TuneSystemTestMutes.
        /// </summary>
        protected override void initializeComponentsWrappers()
        {
            base.initializeComponentsWrappers();
            InitializeTestSysMutes(m_testSysMutes);
            OnPropertyChanged("TuneSystemTestMutes");
        }

        /// <summary>
        /// One mute wrapper per channel, with the channel set as both the item to select and the
        /// groupable target.
        /// </summary>
        protected virtual void InitializeTestSysMutes(List<MuteComponentWrapper> wrapperList)
        {
            foreach (var module in Modules)
            {
                wrapperList.AddRange(module.Channels.Select(channel => new MuteComponentWrapper(channel.Mute, channel, channel.GlobalIndex){ ItemToSelect = channel, Groupable = channel }));
            }
        }

        /// <summary>
        /// Read-only views of the wrappers built in initializeComponentsWrappers.
        /// </summary>
        public new IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes { get { return m_testSysMutes.AsReadOnly(); } }
        public new int TuneSystemTestMutesCount { get { return m_testSysMutes.Count; } }

        // The K series does not have a test signal generator
        public new void EnableSignalGenerator() { }
        public new void DisableSignalGenerator() { }
        public new void SetSignalGain(double value) { }
        /// <summary>
        /// Matches the empty generator methods above.
        /// </summary>
        public bool SupportSignalGenerator { get { return false; } }

        #endregion

        #region ISupportWorkspaceMainsControl

        /// <summary>
        /// Explicit interface members map to the remote mains readings; power is not provided.
        /// </summary>
        IRemoteComponent<double> ISupportWorkspaceMainsControl.MainsCurrent { get { return MainsCurrent; } }

        IRemoteComponent<double> ISupportWorkspaceMainsControl.MainsVoltage { get { return MainsVoltage; } }

        IRemoteComponent<double> ISupportWorkspaceMainsControl.Power { get { return null; } }

        #endregion

        #region Components

        /// <summary>
        /// Aggregated from the module temperatures in ModuleTemperature_PropertyChanged.
        /// </summary>
        public RemoteComponent<double> Temperature { get; private set; }
        public RemoteComponent<int> TemperaturePercentage { get; private set; }
        public IRemoteComponent<double> MainsCurrentGainReduction { get; private set; }
        #endregion

        #region Implementation of specific Interfaces

        /// <summary>
        /// Protection counts as active from the low threshold upward, inclusive.
        /// </summary>
        bool IProvideTemperature.TempProtection { get { return this.Temperature.RemoteState >= TemperatureLowThreshold; } }
        public IRemoteComponent<int> MainsPhases { get; private set; }
        /// <summary>
        /// Example: a temperature equal to the high threshold gives TempAlarmLimit; one between low
        /// (inclusive) and high gives TempLowLimit; anything lower gives TempNormal.
        /// </summary>
        TemperatureState IProvideTemperature.TempState { get { return this.Temperature.RemoteState >= Amplifier.TemperatureHighThreshold ? TemperatureState.TempAlarmLimit : this.Temperature.RemoteState >= Amplifier.TemperatureLowThreshold ? TemperatureState.TempLowLimit : TemperatureState.TempNormal; } }
        /// <summary>
        /// The interface's warning level maps to the amplifier's low threshold, while its low level
        /// maps to the minimum threshold.
        /// </summary>
        double IProvideTemperatureThresholds.TemperatureWarningThreshold { get { return Amplifier.TemperatureLowThreshold; } }
        double IProvideTemperatureThresholds.TemperatureLowThreshold { get { return Amplifier.TemperatureMinThreshold; } }
        double IProvideTemperatureThresholds.TemperatureAlarmThreshold { get { return Amplifier.TemperatureHighThreshold; } }

        #endregion

        #region Methods

        /// <summary>
        /// Unsubscribes the handlers from module temperatures, KAESOP network settings, Touched and
        /// the amplifier itself before the base disposes the components.
        /// </summary>
        protected override void DisposeComponents()
        {
            if (this.Modules != null)
            {
                foreach (var module in this.Modules)
                {
                    module.Temperature.PropertyChanged -= ModuleTemperature_PropertyChanged;
                }
            }
            this.KAESOP.AddressingMode.PropertyChanged -= netInterfaceComponent_PropertyChanged;
            this.KAESOP.IPAddress.PropertyChanged -= netInterfaceComponent_PropertyChanged;
            this.KAESOP.SubnetMask.PropertyChanged -= netInterfaceComponent_PropertyChanged;
            this.KAESOP.NetworkGateway.PropertyChanged -= netInterfaceComponent_PropertyChanged;
            this.Touched.PropertyChanged -= Touched_PropertyChanged;
            PropertyChanged -= kAmplifier_PropertyChanged;
            base.DisposeComponents();
        }
        #endregion
    }
}
