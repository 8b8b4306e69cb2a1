/*
 * Models a networked device with one channel as a synchronizable entity: almost every component
 * lives in an IpalWrapper, and this class forwards its properties to that wrapper and routes its
 * command requests into the entity's command pipeline. On link-up the device is read through one
 * aggregated command whose reply operations are sent to the handlers registered in
 * RegisterOperations; those handlers write device replies into the components' remote states.
 * Meter and status replies feed alarm sentries, plots and log rows. Applying a status mutes the
 * channel around the load and restores it afterwards, and preset name and modified flags are
 * pushed alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.Ipal.Localization;
using DalroVio.Audio.Models.Ipal.MDrive;
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Graphics.Media;
using DalroVio.Interfaces;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Utilities;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.HistoryMonitor;
using DalroVio.Audio.Common.Interfaces;
using IPALProtocol.Commands;
using IPALProtocol.Interfaces;
using IPALProtocol.Operations;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Windows.Extensions;
using Mute = DalroVio.Audio.Common.Wrappers.LineMutesComponentsWrapper.LineMuteWrapper;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using INotifyPropertyChanged = System.ComponentModel.INotifyPropertyChanged;

namespace DalroVio.Audio.Models.Ipal.IPAL
{
    public class IPAL : SynchronizableEntity, IFirmwareVersionsAwareComponentContainer, IFeatureable,
        IProvideTemperature, IProvideTemperatureThresholds, ILockableEntity, IProvideReady, IProvideMainsPresence,
        ILogMeasures, IMonitorable, ISupportBaseStatusValidation, ISupportPresetModified, IProvideCurrentPresetInfo,
        IProvideWsMutes, IProvideMainMute, IProvideWaysCount, IActiveSpeaker, IHaveAudioProcessing,
        ISupportTuneSystemTest
    {
        /// <summary>
        /// Returns true only when the producer is an IPAL instance that is neither initializing nor
        /// realigning; a null producer or any other producer type gives false.
        /// </summary>
        public static bool CanInvokeCommand(Command command, ICommandProducer producer)
        {
            var target = producer as global::DalroVio.Audio.Models.Ipal.IPAL.IPAL;
            return target != null && !target.IsInitializing && !target.IsRealigning;
        }

        #region Realign

        /// <summary>
        /// Static, so one mode is shared by every IPAL instance; it starts as Full and can only be
        /// changed from inside this assembly.
        /// </summary>
        private static SilentRealignMode m_realignMode = SilentRealignMode.Full;

        public static SilentRealignMode RealignMode
        {
            get
            {
                return m_realignMode;
            }
            internal set
            {
                m_realignMode = value;
            }
        }
        #endregion

        #region Public amplifier properties

        private const string NAME = "IPAL";
        private const string DESCRIPTION = "The integrated power amplifier loudspeaker";

        /// <summary>
        /// The single channel owned by the wrapper; mutes, the thermal limiter threshold, meters
        /// and DSP operations are all reached through it.
        /// </summary>
        public IPALChannel Channel
        {
            get { return m_amplifierWrapper.Channel; }
        }

        /// <summary>
        /// True when the model instance derives from BaseMDriveModel.
        /// </summary>
        public bool IsMdriveModel
        {
            get { return Model is BaseMDriveModel; }
        }

        /// <summary>
        /// Hides the base Model with a cast, so it throws InvalidCastException if the base model
        /// does not implement IComponentAwareEntityModel.
        /// </summary>
        public new IComponentAwareEntityModel Model
        {
            get { return (IComponentAwareEntityModel)base.Model; }
        }

        /// <summary>
        /// The unit's firmware version string, parsed by the model.
        /// </summary>
        FirmwareVersion IFirmwareVersionsAwareComponentContainer.FirmwareVersion =>
            ((BaseIPALModel)Model).ParseFirmwareVersion(FirmwareVersion);

        #region Status
        
        #region Meter
        /// <summary>
        /// The meter components below are forwarded from the wrapper; UpdateMetersOperationHandler
        /// writes their remote states from each meter message.
        /// </summary>
        public RemoteComponent<double> InputVoltage
        {
            get { return m_amplifierWrapper.InputVoltage; }
        }

        public RemoteComponent<double> Pressure
        {
            get { return m_amplifierWrapper.Pressure; }
        }

        public RemoteComponent<double> OutputVoltage
        {
            get { return m_amplifierWrapper.OutputVoltage; }
        }

        public RemoteComponent<double> OutputCurrent
        {
            get { return m_amplifierWrapper.OutputCurrent; }
        }

        public RemoteComponent<double> MeanPower
        {
            get { return m_amplifierWrapper.MeanPower; }
        }

        public RemoteComponent<double> Power
        {
            get { return m_amplifierWrapper.Power; }
        }

        public RemoteComponent<double> Excursion
        {
            get { return m_amplifierWrapper.Excursion; }
        }

        public RemoteComponent<double> RMSCurrent
        {
            get { return m_amplifierWrapper.RMSCurrent; }
        }

        public RemoteComponent<double> AvgAcouPower
        {
            get { return m_amplifierWrapper.AvgAcouPower; }
        }

        public RemoteComponent<double> AvgRar
        {
            get { return m_amplifierWrapper.AvgRar; }
        }

        public RemoteComponent<double> CurrentLimiterGainRed
        {
            get { return m_amplifierWrapper.CurrentLimiterGainRed; }
        }

        public RemoteComponent<double> PowerLimiterGainRed
        {
            get { return m_amplifierWrapper.PowerLimiterGainRed; }
        }

        public RemoteComponent<double> CurrentClampGainRed
        {
            get { return m_amplifierWrapper.CurrentClampGainRed; }
        }

        public RemoteComponent<double> ClipLimiterGainRed
        {
            get { return m_amplifierWrapper.ClipLimiterGainRed; }
        }

        public RemoteComponent<double> ThermalLimiterGainRed
        {
            get { return m_amplifierWrapper.ThermalLimiterGainRed; }
        }

        public RemoteComponent<double> ExcursionLimiterGainRed
        {
            get { return m_amplifierWrapper.ExcursionLimiterGainRed; }
        }

        public RemoteComponent<double> AcouEfficiency
        {
            get { return m_amplifierWrapper.AcouEfficiency; }
        }

        public RemoteComponent<double> NominalImpedance
        {
            get { return m_amplifierWrapper.NominalImpedance; }
        }

        public RemoteComponent<double> RMSVoltage
        {
            get { return m_amplifierWrapper.RMSVoltage; }
        }
        #endregion
        #region Temperature

        /// <summary>
        /// Written from status messages; the temperature alarm sentry, the common plot group and
        /// the log rows all read its remote state.
        /// </summary>
        public RemoteComponent<double> Temperature
        {
            get { return m_amplifierWrapper.Temperature; }
        }

        public RemoteComponent<int> TemperaturePercentage
        {
            get { return m_amplifierWrapper.TemperaturePercentage; }
        }

        /// <summary>
        /// The thresholds are plain values taken from the wrapper, not remote components, so they
        /// raise no change notifications from here.
        /// </summary>
        public double TemperatureWarningThreshold
        {
            get { return m_amplifierWrapper.TemperatureWarningThreshold; }
        }

        public double TemperatureLowThreshold
        {
            get { return m_amplifierWrapper.TemperatureLowThreshold; }
        }

        public double TemperatureAlarmThreshold
        {
            get { return m_amplifierWrapper.TemperatureAlarmThreshold; }
        }

        public bool TempProtection
        {
            get { return m_amplifierWrapper.TempProtection; }
        }

        /// <summary>
        /// Changes to this value reach listeners on this entity because
        /// m_amplifierWrapper_PropertyChanged re-raises them under the same name.
        /// </summary>
        public TemperatureState TempState
        {
            get { return m_amplifierWrapper.TempState; }
        }
        #endregion
        #region Protection
        /// <summary>
        /// Set by UpdateStatusOperationHandler to None, Hw or Sw; two alarm sentries each watch one
        /// of the non-None values.
        /// </summary>
        public RemoteComponent<ProtectionType> Protection
        {
            get { return m_amplifierWrapper.Protection; }
        }
        #endregion
        #region Statuses
        /// <summary>
        /// The status components below are filled from UpdateStatusOperationHandler on each status
        /// message.
        /// </summary>
        public RemoteComponent<bool> MainsPresence
        {
            get { return m_amplifierWrapper.MainsPresence; }
        }

        public bool CanMains
        {
            get { return m_amplifierWrapper.CanMains; }
        }

        public RemoteComponent<bool> LastOnOff
        {
            get { return m_amplifierWrapper.LastOnOff; }
        }

        public RemoteComponent<bool> Ready
        {
            get { return m_amplifierWrapper.Ready; }
        }

        public RemoteComponent<bool> OnOff
        {
            get { return m_amplifierWrapper.OnOff; }
        }

        public RemoteComponent<bool> PowerSaving
        {
            get { return m_amplifierWrapper.PowerSaving; }
        }

        public RemoteComponent<bool> Idle
        {
            get { return m_amplifierWrapper.Idle; }
        }

        public RemoteComponent<bool> DPCConnected
        {
            get { return m_amplifierWrapper.DPCConnected; }
        }

        public RemoteComponent<bool> Signal
        {
            get { return m_amplifierWrapper.Signal; }
        }

        public RemoteComponent<double> ProtectionCount
        {
            get { return m_amplifierWrapper.ProtectionCount; }
        }

        public RemoteComponent<double> LoadImpedance
        {
            get { return m_amplifierWrapper.LoadImpedance; }
        }

        public RemoteComponent<double> MaxOutputVoltage
        {
            get { return m_amplifierWrapper.MaxOutputVoltage; }
        }

        /// <summary>
        /// ClipLimiterEnable and VoltageRMSLimiterEnable come from status messages; the other
        /// enable flags are derived from the meter gain-reduction values.
        /// </summary>
        public RemoteComponent<bool> ClipLimiterEnable
        {
            get { return m_amplifierWrapper.ClipLimiterEnable; }
        }

        public RemoteComponent<bool> PowerLimiterEnable
        {
            get { return m_amplifierWrapper.PowerLimiterEnable; }
        }

        public RemoteComponent<bool> CurrentClampEnable
        {
            get { return m_amplifierWrapper.CurrentClampEnable; }
        }

        public RemoteComponent<bool> CurrentLimiterEnable
        {
            get { return m_amplifierWrapper.CurrentLimiterEnable; }
        }

        public RemoteComponent<bool> ThermalLimiterEnable
        {
            get { return m_amplifierWrapper.ThermalLimiterEnable; }
        }

        public RemoteComponent<bool> ExcursionLimiterEnable
        {
            get { return m_amplifierWrapper.ExcursionLimiterEnable; }
        }

        public RemoteComponent<bool> VoltageRMSLimiterEnable
        {
            get { return m_amplifierWrapper.VoltageRMSLimiterEnable; }
        }

        public RemoteComponent<double> ExternalGain
        {
            get { return m_amplifierWrapper.ExternalGain; }
        }
        #endregion
        #endregion
        #region Setting

        /// <summary>
        /// Its editable state is watched by LockPassword_PropertyChanged, and GetStatus stores that
        /// editable state in the status registry.
        /// </summary>
        public IRemoteableComponent<string> LockPassword
        {
            get { return m_amplifierWrapper.LockPassword; }
        }
        #endregion
        #endregion

        #region TuneSystemTestMute

        /// <summary>
        /// Filters GetChildren to IFeatureable entries; with the GetChildren override in this class
        /// that is at most the wrapper itself.
        /// </summary>
        IEnumerable<IFeatureable> IFeatureable.FeatureableChildren
        {
            get { return GetChildren().Where(c => c is IFeatureable).Cast<IFeatureable>(); }
        }

        /// <summary>
        /// Both mute wrapper lists are rebuilt by initializeComponentsWrappers and disposed and
        /// emptied by disposeComponentsWrappers.
        /// </summary>
        private readonly List<LineMutesComponentsWrapper> m_mainMutes;
        private readonly List<MuteComponentWrapper> m_tuneSystemTestMutes;
        /// <summary>
        /// Owns the components of this entity; GetComponents, FindComponents, GetStatus and
        /// InnerSetStatus all delegate to it.
        /// </summary>
        private readonly IpalWrapper m_amplifierWrapper;
        private readonly FeatureCollection m_features;
        public FeatureCollection Features { get { return m_features; } }

        /// <summary>
        /// Besides device replies, updatePresetName writes this remote state locally, so it
        /// reflects the last applied preset even without a link.
        /// </summary>
        public RemoteComponent<string> CurrentPresetName
        {
            get { return m_amplifierWrapper.CurrentPresetName; }
        }

        public RemoteComponent<int> CurrentPresetNumber
        {
            get { return m_amplifierWrapper.CurrentPresetNumber; }
        }

        public RemoteComponent<bool> PresetModified
        {
            get { return m_amplifierWrapper.PresetModified; }
        }

        /// <summary>
        /// Paired with DPCConnected in the first alarm sentry.
        /// </summary>
        public RemoteableComponent.WithCommand<bool> DisableDpcWarnings
        {
            get { return m_amplifierWrapper.DisableDpcWarnings; }
        }
        #endregion

        /// <summary>
        /// Construction order matters: the wrapper must be assigned and hooked before initialize
        /// runs, because CreateNameComponent reads its Name, and the mute wrappers are built last
        /// because they wrap Channel.Mute.
        /// </summary>
        public IPAL(BaseIPALModel model, Guid? id)
            : base(model, id)
        {
            m_features = new FeatureCollection(this);
            #region TuneSystemTestMute
            m_mainMutes = new List<LineMutesComponentsWrapper>();
            m_tuneSystemTestMutes = new List<MuteComponentWrapper>();
            #endregion

            // A subclass override of getIpalWrapper may return null, in which case a default
            // wrapper is built here.
            m_amplifierWrapper = initializeAmplifierWrapper();
            m_amplifierWrapper.Initialize();
            m_amplifierWrapper.OnInvokeCommandRequired += m_amplifierWrapper_OnInvokeCommandRequired;
            m_amplifierWrapper.OnInvokeCommandSynchronousRequired += m_amplifierWrapper_OnInvokeCommandSynchronousRequired;
            m_amplifierWrapper.PropertyChanged += m_amplifierWrapper_PropertyChanged;
            // Only the LockPassword component is watched individually; other wrapper components
            // report through the wrapper's own PropertyChanged.
            m_amplifierWrapper.LockPassword.PropertyChanged += LockPassword_PropertyChanged;

            initialize();

            RegisterOperations();
            RegisterIngnoreExceptions();

            #region Signal Preset

            // The model's default preset, when present, is applied as a shallow clone with the
            // Store operation, so the model's own preset object is not the one handed to
            // SetStatusTree.
            if (model.DefaultPreset != null)
                this.SetStatusTree(model.DefaultPreset.ShallowClone(), false, true, StatusOperation.Store);

            #endregion

            #region TuneSystemTestMute
            initializeComponentsWrappers();
            #endregion
        }

        #region LockPassword_PropertyChanged
        /// <summary>
        /// Acts only on EditableState changes; a non-empty password locks this entity through the
        /// locking manager, while an empty or null one does nothing.
        /// </summary>
        void LockPassword_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {           
            if (e.PropertyName == "EditableState")
            {
                if (!string.IsNullOrEmpty(LockPassword.EditableState))
                    IPALLockingManager.Istance.Lock(this);
            }
        }
        #endregion

        #region m_amplifierWrapper_PropertyChanged

        /// <summary>
        /// Only TempState is re-raised; other property changes of the wrapper are not forwarded to
        /// this entity's listeners.
        /// </summary>
        private void m_amplifierWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if(e.PropertyName == "TempState")
                OnPropertyChanged("TempState");
        }
        #endregion

        private IpalWrapper initializeAmplifierWrapper()
        {
            return getIpalWrapper() ?? new IpalWrapper(this, NAME);
        }

        /// <summary>
        /// Override hook for subclasses to supply their own wrapper; returning null falls back to
        /// the default in initializeAmplifierWrapper.
        /// </summary>
        protected virtual IpalWrapper getIpalWrapper()
        {
            return new IpalWrapper(this, NAME);
        }

        /// <summary>
        /// Bridges the wrapper's command requests into this entity's asynchronous command pipeline.
        /// </summary>
        private void m_amplifierWrapper_OnInvokeCommandRequired(Command c)
        {
            InvokeCommand(c);
        }

        /// <summary>
        /// Same bridge for blocking requests; the operation and the timeout given by the wrapper
        /// are passed through unchanged.
        /// </summary>
        private void m_amplifierWrapper_OnInvokeCommandSynchronousRequired(Command c, out Operation o, int timeout = 10000)
        {
            InvokeCommandSynchronous(c, out o, timeout);
        }

        protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            // Null while the base constructor runs; InitializeComponents takes the wrapper's name.
            return m_amplifierWrapper?.Name;
        }

        /// <summary>
        /// Runs InitializeComponents, which depends on CreateNameComponent returning the wrapper's
        /// name.
        /// </summary>
        private void initialize()
        {
            InitializeComponents();
        }

        #region GetStatusBoxMessages
        /// <summary>
        /// Yields four sentries lazily, each pairing watched components with a function that maps
        /// their state to a severity and a localized message.
        /// </summary>
        public override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            // Stats[0] is read as the warnings-disabled flag and Stats[1] as the connection flag;
            // only (false, false) alarms, e.g. (true, false) stays Normal because warnings are
            // disabled, and a short or non-bool array is Normal.
            yield return new AlarmSentry(new INotifyPropertyChanged[] { DisableDpcWarnings, DPCConnected }, new[] { "EditableState", "RemoteState" }, (state) => {
                object[] Stats = state as object[];
                if (Stats == null || Stats.Length < 2)
                    return AlarmSeverity.Normal;

                if (!(Stats[0] is bool && Stats[1] is bool))
                    return AlarmSeverity.Normal;

                bool expectedState = (bool)Stats[0];
                bool actualState = (bool)Stats[1];

                if (!expectedState && !actualState)
                    return AlarmSeverity.Alarm;

                return AlarmSeverity.Normal;
            }, LocalizationManager.GetResource<string>(TextKeysIpal.DPCStateDisconnectError));

            // Alarms only for hardware protection; the Sw case is left to the next sentry, which
            // uses a different message.
            yield return new AlarmSentry(Protection, state =>
            {
                if(state is ProtectionType)
                    return (ProtectionType)state == ProtectionType.Hw ? AlarmSeverity.Alarm : AlarmSeverity.Normal;

                return AlarmSeverity.Normal;
            }, LocalizationManager.GetResource<string>(TextKeysIpal.EffProtection));

            // Alarms only for software protection; None, Hw or a non-ProtectionType state is
            // Normal.
            yield return new AlarmSentry(Protection, state =>
            {
                if (state is ProtectionType)
                    return (ProtectionType)state == ProtectionType.Sw ? AlarmSeverity.Alarm : AlarmSeverity.Normal;

                return AlarmSeverity.Normal;
            }, LocalizationManager.GetResource<string>(TextKeysIpal.Overcurrent));

            // Warns when the temperature reaches the channel's thermal limiter threshold: 70
            // against 70 warns, 69.9 against 70 stays Normal; non-double or short state arrays are
            // Normal.
            yield return new AlarmSentry(new INotifyPropertyChanged[] { Temperature, Channel.ThermalLimiter.Threshold }, new[] { "RemoteState", "EditableState" }, (state) => {
                object[] Stats = state as object[];
                if (Stats == null || Stats.Length < 2)
                    return AlarmSeverity.Normal;

                if (!(Stats[0] is Double && Stats[1] is double))
                    return AlarmSeverity.Normal;

                double currentTemperature = (double)Stats[0];
                double tempThreshold = (double)Stats[1];

                if (currentTemperature >= tempThreshold)
                    return AlarmSeverity.Warning;

                return AlarmSeverity.Normal;
            }, LocalizationManager.GetResource<string>(AudioCommonTextKeys.Temperature));

        }
        #endregion

        /// <summary>
        /// Maps each reply operation type to its handler; the three DSP parameter types all go to
        /// the channel, which decodes them itself.
        /// </summary>
        protected void RegisterOperations()
        {
            Register(typeof(ReportReject), ReportRejectOperationHandler);
            Register(typeof(ReportAccept), ReportAcceptOperationHandler);
            Register(typeof(AggregatedOperation), AggregatedOperationHandler);

            Register(typeof(GotInfoOperation), GotInfoOperationHandler);

            Register(typeof(UpdateMetersOperation), UpdateMetersOperationHandler);
            Register(typeof(UpdateStatusOperation), UpdateStatusOperationHandler);

            Register(typeof(DSPAllParametersChannelOperation), ChannelOperationHandler);
            Register(typeof(DSPAllParametersEqualizerOperation), ChannelOperationHandler);
            Register(typeof(DSPAllParametersLimiterOperation), ChannelOperationHandler);

            Register(typeof(GetSpareAreaValidationHeaderOperation), GetSpareAreaValidationHeaderOperationHandler);
            Register(typeof(GetNameOperation), GetNameOperationHandler);
            Register(typeof(GetLockingPasswordOperation), GetLockingPasswordOperationHandler);
            Register(typeof(GetCurrentPresetNameOperation), GetCurrentPresetNameOperationHandler);
            Register(typeof(GetPresetModifiedOperation), GetPresetModifiedOperationHandler);
            Register(typeof(GetDisableDpcWarningsOperation), GetDisableDpcWarningsOperationHandler);

        }

        /// <summary>
        /// GotInfoOperation is the single type passed to AddIgnoreException here.
        /// </summary>
        protected void RegisterIngnoreExceptions()
        {
            AddIgnoreException(typeof(GotInfoOperation));
        }

        /// <summary>
        /// After unlinking, the firmware version is reset to "0" so no stale version from the last
        /// device remains.
        /// </summary>
        protected override void OnUnlinked()
        {
            base.OnUnlinked();

            SetFirmwareVersions("0");
        }

        /// <summary>
        /// Unhooks the wrapper events before disposing the mute wrappers and features, then lets
        /// the base dispose the rest.
        /// </summary>
        protected override void DisposeComponents()
        {
            m_amplifierWrapper.PropertyChanged -= m_amplifierWrapper_PropertyChanged;
            m_amplifierWrapper.OnInvokeCommandRequired -= m_amplifierWrapper_OnInvokeCommandRequired;
            m_amplifierWrapper.OnInvokeCommandSynchronousRequired -= m_amplifierWrapper_OnInvokeCommandSynchronousRequired;
            m_amplifierWrapper.OnInvokeCommandSynchronousRequired -= m_amplifierWrapper_OnInvokeCommandSynchronousRequired;
            disposeComponentsWrappers();

            foreach (Feature feature in m_features)
            {
                feature.Dispose();
            }

            base.DisposeComponents();
        }

        #region ComponentContainer

        /// <summary>
        /// The container view is the wrapper's, so any component search or enumeration through this
        /// entity sees the wrapper's components.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            return ((IComponentContainer)m_amplifierWrapper).Components;
        }

        public override IEnumerable<T> FindComponents<T>()
        {
            return m_amplifierWrapper.FindComponents<T>();
        }

        protected override string GetContainerName()
        {
            return NAME;
        }

        protected override string GetContainerDescription()
        {
            return DESCRIPTION;
        }

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            yield return m_amplifierWrapper;
        }
        #endregion

        /// <summary>
        /// Bundles all initialization reads into one AggregatedCommand; its reply is split by
        /// AggregatedOperationHandler, which runs every sub-operation through its registered
        /// handler.
        /// </summary>
        protected override Command GetInitializationCommand()
        {
            return new AggregatedCommand(GetInitializationSubCommands().ToArray());
        }

        /// <summary>
        /// The spare area header is read first so that an invalid header can clear the name and
        /// trigger an empty-spare-area command; info gives serial and firmware, status fills the
        /// status components, and the channel's own reads come last.
        /// </summary>
        protected IEnumerable<Command> GetInitializationSubCommands()
        {
            yield return new GetSpareAreaValidationHeaderCommand();

            yield return new GetLockPasswordCommand();

            yield return new GetNameCommand();

            yield return new GetInfoCommand();
            yield return new GetStatusCommand();

            yield return new GetCurrentPresetNameCommand();
            yield return new GetPresetModifiedCommand();
            yield return new GetDisableDpcWarningsCommand();

            foreach (Command command in Channel._GetInitializationSubCommands())
                yield return command;
        }

        /// <summary>
        /// Sends no realign command: every remoteable component is asked to synchronize itself
        /// instead, and null is returned.
        /// </summary>
        protected override Command GetRealignCommand()
        {
            foreach (IRemoteableComponent remoteComp in this.FindComponents<IRemoteableComponent>())
                remoteComp.RequestSynchronize();

            return null;
        }

        /// <summary>
        /// Single path for firmware updates, used by GotInfoOperationHandler and OnUnlinked.
        /// </summary>
        protected void SetFirmwareVersions(string firmwareVersion)
        {
            UpdateFirmwareVersion(firmwareVersion);
        }

        #region Operation handlers

        /// <summary>
        /// For initialization or realign replies every sub-operation is executed; null results are
        /// ignored and any false makes the total false, while the remaining ones still run, e.g.
        /// true, null, false gives false. Other aggregated replies go to OnAggregatedOperation.
        /// </summary>
        private bool AggregatedOperationHandler(Operation operation)
        {
            AggregatedOperation aggrOp = (AggregatedOperation)operation;

            bool success = true;
            if (IsInitializationCommand(operation.Command) || IsRealignCommand(operation.Command))
            {
                foreach (var op in aggrOp.Operations)
                {
                    var opSuccessful = Execute(op);
                    if (opSuccessful.HasValue)
                        success &= opSuccessful.Value;
                }

                return success;
            }

            return OnAggregatedOperation(aggrOp);
        }

        /// <summary>
        /// An EmptySpareAreaCommand reply pauses and resumes the communication link; otherwise
        /// success means no sub-operation was a ReportReject, so an empty list counts as success.
        /// </summary>
        protected virtual bool OnAggregatedOperation(AggregatedOperation operation)
        {
            if (operation.Command is EmptySpareAreaCommand)
            {
                PauseCommunicationLink();
                ResumeCommunicationLink(false, true);
                return true;
            }

            return !operation.Operations.Any(op => op is ReportReject);
        }

        /// <summary>
        /// Casts and passes to the virtual hook, which by default reports every reject as a
        /// failure.
        /// </summary>
        private bool ReportRejectOperationHandler(Operation operation)
        {
            ReportReject opMsg = (ReportReject)operation;

            return OnReportRejectOperation(opMsg);
        }

        protected virtual bool OnReportRejectOperation(ReportReject operation)
        {
            return false;
        }

        /// <summary>
        /// Casts and passes to the virtual hook; subclasses can extend accept handling there.
        /// </summary>
        private bool ReportAcceptOperationHandler(Operation operation)
        {
            ReportAccept opMsg = (ReportAccept)operation;

            return OnReportAcceptOperation(opMsg);
        }

        /// <summary>
        /// A FixSerialCommand accept removes this entity from the host's remote entities by its
        /// link id. A low-priority SetIpalMute accept ends the busy state set by OnSetStatusBegan,
        /// but only while m_removeBusyOnSetLowMute is set; every accept returns true.
        /// </summary>
        protected virtual bool OnReportAcceptOperation(ReportAccept operation)
        {
            if (operation.Command is FixSerialCommand) // amplifier has been restored into a empty "serial only" state. Let's remove it also from host list
            {
                string targetId = LinkId;
                PIoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem.CommunicationManager.RemoveRemoteEntity(targetId, false);
            }
            else if(operation.Command is SetIpalMute)
            {
                SetIpalMute mute = (SetIpalMute)operation.Command;
                if (m_removeBusyOnSetLowMute && mute.CommandPriority == MutePriority.Low)
                    IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// A null message returns false and leaves all meters untouched. Values are scaled as read:
        /// InputVoltage_mV 230000 gives 230.0, Power_W 400 gives 200, Excursion 35 gives 3.5, and
        /// gain-reduction statuses are negated, so -6 becomes 6. The efficiency value is cast to
        /// double before dividing, so 250 gives 2.5.
        /// </summary>
        private bool UpdateMetersOperationHandler(Operation operation)
        {
            IUpdateMetersMsg msg = ((UpdateMetersOperation)operation).Data;
            if (msg == null)
                return false;

            InputVoltage.UpdateRemoteState((msg.InputVoltage_mV / 1000.0));
            Pressure.UpdateRemoteState(msg.Pressure);
            OutputVoltage.UpdateRemoteState(msg.OutputVoltage_V);
            OutputCurrent.UpdateRemoteState(msg.InputCurrent_mA);
            MeanPower.UpdateRemoteState(msg.MeanPower_W);
            Power.UpdateRemoteState(msg.Power_W / 2.0);
            Excursion.UpdateRemoteState(msg.Excursion/10.0);
            RMSCurrent.UpdateRemoteState(msg.RMSCurrent/1000.0);
            AvgAcouPower.UpdateRemoteState(msg.Spare1/10.0);
            AvgRar.UpdateRemoteState(msg.Spare2);
            CurrentLimiterGainRed.UpdateRemoteState(-msg.CurrentLimiterGainRedStatus);
            PowerLimiterGainRed.UpdateRemoteState(-msg.PowerLimiterGainRedStatus);
            CurrentClampGainRed.UpdateRemoteState(-msg.CurrentClampGainRedStatus);
            ClipLimiterGainRed.UpdateRemoteState(-msg.ClipLimiterGainRedStatus);
            ThermalLimiterGainRed.UpdateRemoteState(-msg.ThermalLimiterGainStatus);
            ExcursionLimiterGainRed.UpdateRemoteState(-msg.Spare1LimiterStatus);
            AcouEfficiency.UpdateRemoteState((double)msg.Spare2LimiterStatus/100);
            NominalImpedance.UpdateRemoteState(msg.NominalImpedance/1000.0);
            RMSVoltage.UpdateRemoteState(msg.RMSVoltage/10.0);

            // Power and current limiters count as active only from -2 down, so -1 reads as
            // inactive; clamp, thermal and excursion flags are active on any negative value.
            PowerLimiterEnable.UpdateRemoteState((msg.PowerLimiterGainRedStatus<=-2));
            CurrentClampEnable.UpdateRemoteState((msg.CurrentClampGainRedStatus<0));
            CurrentLimiterEnable.UpdateRemoteState((msg.CurrentLimiterGainRedStatus<=-2));
            ThermalLimiterEnable.UpdateRemoteState((msg.ThermalLimiterGainStatus<0));
            ExcursionLimiterEnable.UpdateRemoteState((msg.Spare1LimiterStatus<0));

            return true;
        }

        /// <summary>
        /// A null message returns false. Protection is None whenever the device is not in
        /// protection, whatever HwProtection says; in protection it is Hw when HwProtection is set
        /// and Sw otherwise.
        /// </summary>
        private bool UpdateStatusOperationHandler(Operation operation)
        {
            IUpdateStatusMsg msg = ((UpdateStatusOperation)operation).Data;
            if (msg == null)
                return false;

            Channel.Mute.UpdateRemoteState(msg.Mute);
            Temperature.UpdateRemoteState(msg.TemperatureC);
            if (!msg.InProtection)
                Protection.UpdateRemoteState(ProtectionType.None);
            else
                Protection.UpdateRemoteState(msg.HwProtection ? ProtectionType.Hw : ProtectionType.Sw);
            MainsPresence.UpdateRemoteState(msg.MainsPresent);
            LastOnOff.UpdateRemoteState(msg.LastSetON);
            Ready.UpdateRemoteState(msg.IsReady);
            OnOff.UpdateRemoteState(msg.IsON);
            PowerSaving.UpdateRemoteState(msg.IsPowerSafeMode);
            Idle.UpdateRemoteState(msg.IsIdle);
            DPCConnected.UpdateRemoteState(msg.IsDPCConnected);
            Signal.UpdateRemoteState(msg.IsSignalPresent);
            ProtectionCount.UpdateRemoteState(msg.ProtectionsCount);
            LoadImpedance.UpdateRemoteState(msg.Impedance);
            MaxOutputVoltage.UpdateRemoteState(msg.MaxOutputVoltage);


            ClipLimiterEnable.UpdateRemoteState(msg.IsClipLimited);
            VoltageRMSLimiterEnable.UpdateRemoteState(msg.IsVoltageRMSLimited);
            ExternalGain.UpdateRemoteState(msg.ExternalGain);

            return true;
        }

        /// <summary>
        /// Writes serial number and firmware version from the info reply; a null message returns
        /// false.
        /// </summary>
        private bool GotInfoOperationHandler(Operation operation)
        {
            IGotInfoMsg msg = ((GotInfoOperation)operation).Data;
            if (msg == null)
                return false;

            SetSerial(msg.SerialNumber);
            SetFirmwareVersions(msg.FirmwareVersionString);

            return true;
        }

        #endregion

        #region TuneSystemTestMute

        /// <summary>
        /// Read-only view over the list, so callers cannot add or remove mute wrappers.
        /// </summary>
        public IReadOnlyList<LineMutesComponentsWrapper> MainMutes
        {
            get { return m_mainMutes.AsReadOnly(); }
        }

        private void disposeComponentsWrappers()
        {
            m_mainMutes.DisposeAllThenClear();
            m_tuneSystemTestMutes.DisposeAllThenClear();
        }

        /// <summary>
        /// Disposes any existing wrappers first, so a repeated call leaves exactly one main mute
        /// wrapper and one test mute wrapper, both around Channel.Mute and selecting the channel.
        /// </summary>
        private void initializeComponentsWrappers()
        {
            disposeComponentsWrappers();

            m_mainMutes.Add(new LineMutesComponentsWrapper(Channel.Mute, null, new Mute[] { new Mute(Channel.Mute) })
            {
                ItemToSelect = Channel
            });
            OnPropertyChanged("MainMutes");

            m_tuneSystemTestMutes.Add(new MuteComponentWrapper(Channel.Mute)
            {
                ItemToSelect = Channel
            });
            OnPropertyChanged("TuneSystemTestMutes");
        }

        #endregion TuneSystemTestMute

        #region decoder

        /// <summary>
        /// Channel DSP replies are decoded entirely by the channel, and its result becomes this
        /// handler's result.
        /// </summary>
        private bool ChannelOperationHandler(Operation operation)
        {
            return Channel.HandleChannelOperations(operation);
        }

        #endregion

        #region Getters

        /// <summary>
        /// A valid header needs nothing more. An invalid one clears the name and sends
        /// EmptySpareAreaCommand, whose aggregated reply makes OnAggregatedOperation pause and
        /// resume the link; either way the handler returns true.
        /// </summary>
        private bool GetSpareAreaValidationHeaderOperationHandler(Operation operation)
        {
            var getSpareAreaOperation = (GetSpareAreaValidationHeaderOperation)operation;
            if (getSpareAreaOperation.IsHeaderValid)
                return true;

            Name = string.Empty;

            InvokeCommand(new EmptySpareAreaCommand(), true);

            return true;
        }

        /// <summary>
        /// Stores the device's password as remote state only; the local editable state is left to
        /// synchronization.
        /// </summary>
        private bool GetLockingPasswordOperationHandler(Operation op)
        {
            var operation = (GetLockingPasswordOperation)op;

            LockPassword.UpdateRemoteState(operation.Value);
            return true;
        }
        private bool GetCurrentPresetNameOperationHandler(Operation op)
        {
            var operation = (GetCurrentPresetNameOperation)op;

            CurrentPresetName.UpdateRemoteState(operation.Value);
            return true;
        }
        private bool GetPresetModifiedOperationHandler(Operation op)
        {
            var operation = (GetPresetModifiedOperation)op;

            PresetModified.UpdateRemoteState(operation.Value);
            return true;
        }

        private bool GetDisableDpcWarningsOperationHandler(Operation op)
        {
            var operation = (GetDisableDpcWarningsOperation)op;

            DisableDpcWarnings.UpdateRemoteState(operation.Value);
            return true;
        }

        /// <summary>
        /// The device name becomes both the editable state and the synchronization target, so the
        /// local edit and the device agree after initialization.
        /// </summary>
        private bool GetNameOperationHandler(Operation op)
        {
            var operation = (GetNameOperation)op;

            m_amplifierWrapper.Name.EditableState = operation.Value;
            m_amplifierWrapper.Name.RequestSynchronize(operation.Value);

            return true;
        }
        #endregion

        public bool IsNotInitializing()
        {
            return !IsInitializing;
        }

        public void TestCommand()
        {
        }

        #region Log/History

        /// <summary>
        /// One unnamed white group holding only the temperature trace.
        /// </summary>
        public PlotGroup GenerateCommonPlotGroup()
        {
            var g = new PlotGroup("", Color.White);

            g.Add(new PlotItem(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Temperature), Temperature, Color.FromRgb(222, 182, 0)));

            return g;
        }

        /// <summary>
        /// Builds one plot wrapper for the single channel, labeled from its user index, e.g. index
        /// 3 gives "CH 3", with an electrical group and an acoustic group both colored from the
        /// channel's primary color.
        /// </summary>
        public IList<PlotWrapper> GeneratePlotWrappers()
        {
            var group = new List<PlotWrapper>(1);

            var chanPlot = new PlotWrapper("CH " + Channel.GlobalIndexForUser);
            Color g = DalroVio.Audio.Common.ChannelColors.GetPrimaryColorForChannel(Channel.Index);

            var measurings = new PlotGroup("", g);
            measurings.Add(new PlotItem("Input V pk", InputVoltage, Color.Green));
            measurings.Add(new PlotItem("Output Voltage V pk", Channel.VoltageMeter, Color.CornflowerBlue));
            measurings.Add(new PlotItem("Voltage Vrms", RMSVoltage, Color.DarkCyan));
            measurings.Add(new PlotItem("Current A pk", Channel.CurrentMeter, Color.Magenta));
            measurings.Add(new PlotItem("Current A rms", RMSCurrent, Color.DarkMagenta));
            measurings.Add(new PlotItem("Power VA pk", Power, Color.SteelBlue));
            measurings.Add(new PlotItem("Power W avg", MeanPower, Color.Goldenrod));
            chanPlot.Add(measurings);

            measurings = new PlotGroup("", g);
            measurings.Add(new PlotItem("EXCURSION mm pk", Excursion, Color.DarkSalmon));
            measurings.Add(new PlotItem("Pressure g/cm2 pk", Pressure, Color.Orange));
            measurings.Add(new PlotItem("Acoustic Power W avg", AvgAcouPower, Color.DarkRed));
            measurings.Add(new PlotItem("Impedance Rayls", NominalImpedance, Color.Salmon));
            measurings.Add(new PlotItem("Efficiency eta %", AcouEfficiency, Color.Pink));
            chanPlot.Add(measurings);

            group.Add(chanPlot);

            return group;
        }

        /// <summary>
        /// No string measures are logged for this entity.
        /// </summary>
        public IEnumerable<RemoteComponent<string>> GetLogMeasuresInfo()
        {
            yield break;
        }


        /// <summary>
        /// The descriptions have one column more than GetLogMeasures yields: the timestamp has no
        /// value here, and the rest line up in order, so both lists must change together.
        /// </summary>
        public IEnumerable<string> GetLogMeasuresDescriptions()
        {
            yield return "Timestamp (yyyy-MM-ddTHH:mm:ss.fffZ)";
            yield return "Amplifier name";
            yield return "Temperature Amplifier (°C)";
            yield return "Output Voltage (VPeak)";
            yield return "Output Current (IPeak)";
            yield return "VA pk Power (W pk)";
            yield return "Pressure (g/cm2 pk)";
            yield return "Excursion (mmpk)";
            yield return "Acoustic Efficiency eta %";
        }

        /// <summary>
        /// Values follow the description order after the timestamp: name, then temperature,
        /// voltage, current, power, pressure, excursion and efficiency remote states.
        /// </summary>
        public IEnumerable<object> GetLogMeasures()
        {
            yield return RemoteableName.RemoteState;

            yield return Temperature.RemoteState;
            yield return OutputVoltage.RemoteState;
            yield return OutputCurrent.RemoteState;
            yield return Power.RemoteState;
            yield return Pressure.RemoteState;
            yield return Excursion.RemoteState;
            yield return AcouEfficiency.RemoteState;
        }

        #endregion
        #region Status
        /// <summary>
        /// Adds two registry entries to the wrapper's status, keyed by the lower-cased component
        /// names: the password's editable state and the preset name's remote state.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            BaseStatus status = m_amplifierWrapper.GetStatus(operation);

            status.Registry[LockPassword.Name.ToLower()] = m_amplifierWrapper.LockPassword.EditableState;
            status.Registry[CurrentPresetName.Name.ToLower()] = m_amplifierWrapper.CurrentPresetName.RemoteState;

            return status;
        }

        /// <summary>
        /// The wrapper applies the status first. The preset name is taken from "FileName" when that
        /// key exists, otherwise from the lower-cased preset name key; a null, empty or whitespace
        /// name leaves both m_lastPamName and the device preset unchanged.
        /// </summary>
        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {

            m_amplifierWrapper.SetStatus(status, operation);

            string presetName = "";

            if (status.Registry.ContainsKey("FileName"))
            {
                presetName = status.Registry["FileName"]?.ToString() ?? "";
            }
            else if(status.Registry.ContainsKey(CurrentPresetName.Name.ToLower()))
            {
                presetName = status.Registry[CurrentPresetName.Name.ToLower()]?.ToString() ?? "";
            }

            if (!string.IsNullOrWhiteSpace(presetName))
            {
                m_lastPamName = presetName;
                updatePresetName(presetName);
            }
        }

        /// <summary>
        /// The command is sent only while the link is active, but the local remote state is set
        /// either way from the command's own bytes, keeping at most Size bytes of the encoded
        /// value, so the shown name matches what the command carries; the preset is then marked
        /// unmodified.
        /// </summary>
        private void updatePresetName(string presetName)
        {

            var spareAreaCommand = new SetCurrentPresetNameCommand(presetName);

            if (IsLinkActive)
            {
                InvokeCommand(spareAreaCommand);
            }

            var name = System.Text.Encoding.UTF8.GetString(spareAreaCommand.GetByteValue().Take(spareAreaCommand.Size).ToArray());

            CurrentPresetName.UpdateRemoteState(name);

            updatePresetModified(false);
        }

        /// <summary>
        /// As with the name, the device is told only over an active link, while the local remote
        /// state always changes.
        /// </summary>
        private void updatePresetModified(bool value)
        {

            if (IsLinkActive)
            {
                InvokeCommand(new SetPresetModifiedCommand(value));
            }

            PresetModified.UpdateRemoteState(value);
        }

        /// <summary>
        /// A status carrying a DeviceFamilyId that differs from the model's family ID is Invalid,
        /// e.g. 5 against 7; the cast requires the stored value to be a boxed int. Otherwise the
        /// wrapper decides.
        /// </summary>
        public BaseStatusData CheckBaseStatusData(BaseStatus status)
        {
            if (status.Registry.ContainsKey(nameof(BaseMDriveModel.DeviceFamilyId)) &&
                ((int)status.Registry[nameof(BaseMDriveModel.DeviceFamilyId)]) != ((BaseIPALModel)Model).DeviceFamily.ID)
                return BaseStatusData.Invalid;

            return m_amplifierWrapper.CheckBaseStatusData(status);
        }

        #endregion
        /// <summary>
        /// Last non-blank preset name applied through InnerSetStatus; ForceSynchronization re-sends
        /// it, and clears it when local state is not being pushed.
        /// </summary>
        string m_lastPamName = string.Empty;
        /// <summary>
        /// When pushing local state, the preset name is re-sent, or the preset is marked modified
        /// if none is known, and the channel is muted at high priority for a second before the base
        /// sync, then restored at low priority after another second. Any other value clears
        /// m_lastPamName and only runs the base sync. The sleeps block the calling thread.
        /// </summary>
        public override void ForceSynchronization(bool? p_EditableStateToAmp)
        {
            bool exMute = Channel.Mute.EditableState;
            if (p_EditableStateToAmp.HasValue && p_EditableStateToAmp.Value)
            {
                if (string.IsNullOrWhiteSpace(m_lastPamName))
                {
                    updatePresetModified(true);
                }
                else
                {
                    updatePresetName(m_lastPamName);
                }
                Channel.MuteInvokePriority = MutePriority.High;
                Channel.Mute.EditableState = true;
                Thread.Sleep(1000);
                Channel.MuteInvokePriority = MutePriority.Base;
            } else
            {
                m_lastPamName = string.Empty;
            }
                base.ForceSynchronization(p_EditableStateToAmp);
            if (p_EditableStateToAmp.HasValue && p_EditableStateToAmp.Value)
            {                
                Thread.Sleep(1000);
                Channel.MuteInvokePriority = MutePriority.Low;
                Channel.Mute.EditableState = exMute;
                Channel.MuteInvokePriority = MutePriority.Base;
            }
        }


		/// <summary>
		/// Mute mismatches are never left for confirmation: the mute entry is removed and its
		/// editable state takes the device's remote state.
		/// </summary>
		protected override void DesynchronizedComponentConfirmation(ThreadSafeList<DesynchronizationEntry> desynchronizedEntries)
		{
			base.DesynchronizedComponentConfirmation(desynchronizedEntries);

			DesynchronizationEntry desync = desynchronizedEntries.FirstOrDefault(x => x.Component == Channel.Mute);
			if (desync != null)
			{
				desynchronizedEntries.Remove(desync);
				desync.Component.EditableState = desync.Component.RemoteState;
			}

		}
		/// <summary>
		/// A desynchronized LockPassword makes the entity take the device's state through
		/// ForceSynchronization(false), which also clears m_lastPamName, and the base handling is
		/// skipped.
		/// </summary>
		protected override void handleDesynch(DesynchronizedEventArgs desynchEventArgs)
		{
			if (desynchEventArgs.Entries.Any(x => x.Component.Name.Equals("LockPassword")))
			{
				ForceSynchronization(false);
				return;
			}

			base.handleDesynch(desynchEventArgs);
		}

		/// <summary>
		/// Mute state captured when a status load starts, restored when it ends.
		/// </summary>
		bool m_lastMuteState = false;
        /// <summary>
        /// True only when the channel was unmuted and the link was active at the start of a status
        /// load; then the low-priority unmute accept clears IsBusy.
        /// </summary>
        bool m_removeBusyOnSetLowMute = false;
        #region Autoshading
        /// <summary>
        /// An already muted channel needs no restore tracking, so the flag is cleared and IsBusy
        /// left as it is. The mute is then forced at high priority and the thread waits one second
        /// before the base starts the load.
        /// </summary>
        protected override void OnSetStatusBegan()
        {
            //mute the amp to avoid transient sound
            m_lastMuteState = Channel.Mute.EditableState;
            if (!m_lastMuteState)
            {
                if (IsLinkActive)
                {
                    IsBusy = true;
                    m_removeBusyOnSetLowMute = true;
                }
            }
            else
                m_removeBusyOnSetLowMute = false;

            Channel.MuteInvokePriority = MutePriority.High;
            Channel.Mute.EditableState = true;
            Thread.Sleep(1000);
            Channel.MuteInvokePriority = MutePriority.Base;

            base.OnSetStatusBegan();
        }

        /// <summary>
        /// The restore uses Low priority so that OnReportAcceptOperation can recognize its accept
        /// and clear the busy state set at the start.
        /// </summary>
        protected override void OnSetStatusEnded()
        {
            Thread.Sleep(1000);

            //restore mute to pre process state.
            Channel.MuteInvokePriority = MutePriority.Low;
            Channel.Mute.EditableState = m_lastMuteState;

            Channel.MuteInvokePriority = MutePriority.Base;

            base.OnSetStatusEnded();
        }
        #endregion
		#region FeatureInterface
		/// <summary>
		/// Reset is never offered for this entity.
		/// </summary>
		public override bool CanReset()
		{
			return false;
		}
		#endregion


        #region DalroVio.Audio.Common.Interfaces.IProvideWsMutes implementation
        /// <summary>
        /// The channel is the only mute source exposed.
        /// </summary>
        IEnumerable<ISupportWsMute> IProvideWsMutes.SupportedMutes
        {
            get
            {
                yield return Channel;
            }
        }

        /// <summary>
        /// All mute counts follow WayCount, which is fixed at one way.
        /// </summary>
        public int MainMutesCount
        {
            get { return WayCount; }
        }

        public int WayCount
        {
            get { return 1; }
        }

        public IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes
        {
            get { return m_tuneSystemTestMutes.AsReadOnly(); }
        }

        public int TuneSystemTestMutesCount
        {
            get { return WayCount; }
        }
        #endregion

        #region ISupportTuneSystemTest
        /// <summary>
        /// The signal generator members do nothing, matching SupportSignalGenerator returning
        /// false.
        /// </summary>
        public void EnableSignalGenerator() { }
        public void DisableSignalGenerator() { }
        public void SetSignalGain(double value) { }
        public bool SupportSignalGenerator { get { return false; } }
        #endregion
    }
}
