using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Extensions;
using DalroVio.Entities.Firmware;
using DalroVio.Network;
using DalroVio.Security;

namespace DalroVio.Audio.Models
{
    /// <summary>
    /// Base of the legacy amplifiers (K, KDSP, D, Q): a synchronizable entity made of modules, each
    /// holding channels. The amplifier attaches its modules, fans the device operations, link
    /// changes and command reports out to them, and builds its initialization and realign commands
    /// from theirs.
    /// </summary>
    public abstract class Amplifier : SynchronizableEntity, IFeatureable, IAccessManagedObject
    {
        #region Realign

        private static SilentRealignMode m_RealignMode = SilentRealignMode.ForceRemoteValue;

        /// <summary>
        /// The realign mode given to every amplifier created afterwards; set by the model plug-ins
        /// from their configuration.
        /// </summary>
        public static SilentRealignMode RealignMode
        {
            get { return m_RealignMode; }
            internal set { m_RealignMode = value; }
        }

        #endregion

        #region Init

        public Module[] Modules { get; private set; }

        public FeatureCollection Features { get; private set; }

        /// <summary>
        /// The firmware version the device reports, parsed by the model when it knows the device's
        /// version format (the K models read a multi-component listing); null while none is known.
        /// </summary>
        public new FirmwareVersion FirmwareVersion
        {
            get
            {
                string version = base.FirmwareVersion;
                if (String.IsNullOrEmpty(version))
                {
                    return null;
                }
                if (Model is IProvideFwVersionParse parser)
                {
                    return parser.ParseFirmwareVersion(version);
                }
                return FirmwareVersion.TryParse(version, out FirmwareVersion parsed) ? parsed : FirmwareVersion.Empty;
            }
        }

        /// <summary>
        /// Temperature bands of the legacy modules, in degrees: the minimum warning level, the
        /// warning level and the alarm level.
        /// </summary>
        public virtual double TemperatureMinThreshold { get { return 65; } }

        public virtual double TemperatureLowThreshold { get { return 70; } }

        public virtual double TemperatureHighThreshold { get { return 80; } }

        /// <summary>
        /// The modules are kept as given; their order sets each module's index.
        /// </summary>
        protected Amplifier(IComponentAwareEntityModel model, Guid? id, Module[] modules)
            : base(model, id)
        {
            if (modules == null || modules.Length == 0)
            {
                throw new ArgumentException("At least one module has to be provided", nameof(modules));
            }

            for (int i = 0; i < modules.Length; i++)
            {
                if (modules[i] == null)
                {
                    throw new ArgumentNullException($"{nameof(modules)}[{i}]");
                }
            }

            Modules = modules;
            Features = new FeatureCollection(this);
            SetSilentRealignMode(m_RealignMode);

            InitializeComponents();
            InitializeChildren();
            RegisterOperations();

            CommandFailed += (sender, e) => ReportCommandFailed(e.Command);
            CommandDiscarded += (sender, e) => ReportCommandDiscarded(e.Command, e.NewCommand, false);
        }

        /// <summary>
        /// The software power switch and the mains presence that the remoteable models register
        /// (the K, KDSP and the remoteable D and Q models).
        /// </summary>
        protected virtual void InitializeComponents()
        {
            IComponentAwareEntityModel model = (IComponentAwareEntityModel)Model;

            OnOff = new RemoteableComponent.WithCommand<bool>(this, model.GetStateDetails<BooleanStateDetails>(OnOffSoftwareStateDescriptor.Instance), OnResynchronizeOnOff, nameof(OnOff));
            MainsPresence = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(MainsPresenceStateDescriptor.Instance), nameof(MainsPresence));
        }

        public RemoteableComponent.WithCommand<bool> OnOff { get; private set; }

        public RemoteComponent<bool> MainsPresence { get; private set; }

        /// <summary>
        /// Sends the edited power state; amplifiers that count their edits override it.
        /// </summary>
        protected virtual void OnResynchronizeOnOff(bool value)
        {
            InvokeCommand(new SetOnOff(value));
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (IComponent component in base.GetComponents())
            {
                yield return component;
            }
            yield return OnOff;
            yield return MainsPresence;
        }

        /// <summary>
        /// Attaches every module in order; each module then attaches its channels.
        /// </summary>
        protected virtual void InitializeChildren()
        {
            for (int i = 0; i < Modules.Length; i++)
            {
                Modules[i]._Initialize(this, i);
            }
        }

        protected virtual void RegisterOperations()
        {
            Register(typeof(UpdateStatus), op => OnUpdateStatusOperation((UpdateStatus)op));
            Register(typeof(UpdateMeters), op => OnUpdateMetersOperation((UpdateMeters)op));
            Register(typeof(UpdateVoltages), op => OnUpdateVoltagesOperation((UpdateVoltages)op));
            Register(typeof(ReportAccept), op => OnReportAcceptOperation((ReportAccept)op));
            Register(typeof(ReportReject), op => OnReportRejectOperation((ReportReject)op));
            Register(typeof(AggregatedOperation), op => OnAggregatedOperation((AggregatedOperation)op));
        }

        #endregion Init

        #region Command reports

        private void ReportCommandFailed(Command command)
        {
            foreach (Module module in Modules)
            {
                module._ReportCommandFailed(command);
            }
        }

        private void ReportCommandDiscarded(Command oldCommand, Command newCommand, bool deadlineResetted)
        {
            foreach (Module module in Modules)
            {
                module._ReportCommandDiscarded(oldCommand, newCommand, deadlineResetted);
            }
        }

        #endregion

        #region Link

        protected override void OnLinkUp()
        {
            base.OnLinkUp();

            foreach (Module module in Modules)
            {
                module._OnLinkUp();
            }
        }

        protected override void OnLinkDown()
        {
            base.OnLinkDown();

            OnOff.InvalidateRemoteState();
            MainsPresence.InvalidateRemoteState();

            foreach (Module module in Modules)
            {
                module._OnLinkDown();
            }
        }

        #endregion

        #region Initialization and realign

        protected override Command GetInitializationCommand()
        {
            return new AggregatedCommand(GetInitializationSubCommands().ToArray());
        }

        /// <summary>
        /// Reads the status, then the voltages, then the meters, so every remote state has a value.
        /// </summary>
        protected virtual IEnumerable<Command> GetInitializationSubCommands()
        {
            yield return new GetStatus();
            yield return new GetVoltages();
            yield return new GetMeters();
        }

        protected override Command GetRealignCommand()
        {
            return new AggregatedCommand(GetRealignSubCommands().ToArray());
        }

        /// <summary>
        /// The modules' realign commands in module order, each module's before its channels'.
        /// </summary>
        protected virtual IEnumerable<Command> GetRealignSubCommands()
        {
            foreach (Module module in Modules)
            {
                foreach (Command command in module._GetRealignSubCommands())
                {
                    yield return command;
                }
            }
        }

        #endregion

        #region Invoke predicates

        /// <summary>
        /// The periodic status, meter and voltage reads go out only while the amplifier can send
        /// commands and is neither initializing nor realigning (those send their own reads).
        /// </summary>
        public static bool CanInvokeGetStatus(Command command, ICommandProducer producer) => CanInvokePeriodicRead(producer);

        public static bool CanInvokeGetMeters(Command command, ICommandProducer producer) => CanInvokePeriodicRead(producer);

        public static bool CanInvokeGetVoltages(Command command, ICommandProducer producer) => CanInvokePeriodicRead(producer);

        private static bool CanInvokePeriodicRead(ICommandProducer producer)
        {
            return producer is Amplifier amplifier && amplifier.CanInvokeCommands() && !amplifier.IsInitializing && !amplifier.IsRealigning;
        }

        #endregion

        #region Operation handlers

        /// <summary>
        /// Each handler asks every module (and through it every channel); the operation is executed
        /// if any of them wants it.
        /// </summary>
        protected virtual bool OnUpdateStatusOperation(UpdateStatus operation)
        {
            OnOff.UpdateRemoteState(operation.Status.IsOn);
            MainsPresence.UpdateRemoteState(operation.Status.IsMainsPresent);

            bool execute = false;
            foreach (Module module in Modules)
            {
                execute |= module._UpdateStatusOperationHandler(operation);
            }
            return execute;
        }

        protected virtual bool OnUpdateMetersOperation(UpdateMeters operation)
        {
            bool execute = false;
            foreach (Module module in Modules)
            {
                execute |= module._UpdateMetersOperationHandler(operation);
            }
            return execute;
        }

        protected virtual bool OnUpdateVoltagesOperation(UpdateVoltages operation)
        {
            bool execute = false;
            foreach (Module module in Modules)
            {
                execute |= module._UpdateVoltagesOperationHandler(operation);
            }
            return execute;
        }

        /// <summary>
        /// The answers to an aggregated command (initialization, realign) come back together once
        /// each part has been answered; the aggregate is executed unless the device rejected a part.
        /// </summary>
        protected virtual bool OnAggregatedOperation(AggregatedOperation operation)
        {
            return !operation.Operations.Any(op => op is ReportReject);
        }

        protected virtual bool OnReportAcceptOperation(ReportAccept operation)
        {
            bool execute = false;
            foreach (Module module in Modules)
            {
                execute |= module._ReportAcceptOperationHandler(operation);
            }
            return execute;
        }

        protected virtual bool OnReportRejectOperation(ReportReject operation)
        {
            bool execute = false;
            foreach (Module module in Modules)
            {
                execute |= module._ReportRejectOperationHandler(operation);
            }
            return execute;
        }

        #endregion

        #region Alarms

        /// <summary>
        /// Per module: a stopped clock and the temperature bands; per channel: any protection.
        /// </summary>
        public override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            foreach (Module module in Modules)
            {
                yield return new AlarmSentry(module.ClockActive, AlarmSentry.NotBoolEvaluator, "Clock");
                yield return new AlarmSentry(module.Temperature, value =>
                {
                    var temperature = (double)value;
                    if (temperature >= TemperatureHighThreshold)
                    {
                        return AlarmSeverity.Alarm;
                    }
                    return temperature > TemperatureLowThreshold ? AlarmSeverity.Warning : AlarmSeverity.None;
                }, "Temperature");

                foreach (Channel channel in module.Channels)
                {
                    yield return new AlarmSentry(channel.Protection, value => (ProtectionType)value == ProtectionType.NoProtection ? AlarmSeverity.None : AlarmSeverity.Alarm, "Protection");
                }
            }
        }

        #endregion

        #region Children

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            return Modules;
        }

        public IEnumerable<IFeatureable> FeatureableChildren
        {
            get
            {
                foreach (Module module in Modules)
                {
                    yield return module;
                    foreach (Channel channel in module.Channels)
                    {
                        yield return channel;
                    }
                }
            }
        }

        #endregion

        #region Desynchronization

        /// <summary>
        /// Lets the amplifier's parts (equalizers, filters) report a value the device holds
        /// differently from the local one, as the amplifier's own components do.
        /// </summary>
        internal void _ReportDesynchronization(string description, object localValue, object remoteValue)
        {
            ReportDesynchronization(description, localValue, remoteValue);
        }

        #endregion

        #region Measures and wrappers

        /// <summary>
        /// The sentries that evaluate the amplifier's measures (signal, level, mute); an amplifier
        /// without measures to show has none.
        /// </summary>
        public virtual IEnumerable<MeasureSentry> GetMeasuresSentries()
        {
            yield break;
        }

        private readonly List<MeterComponentWrapper> m_MainOutputMeters = new List<MeterComponentWrapper>();

        /// <summary>
        /// One meter wrapper a way, filled by <see cref="InitializeMainOutputMeters"/> when the
        /// wrappers are built.
        /// </summary>
        public IReadOnlyList<MeterComponentWrapper> MainOutputMeters
        {
            get { return m_MainOutputMeters.AsReadOnly(); }
        }

        public int MainOutputMetersCount
        {
            get { return m_MainOutputMeters.Count; }
        }

        /// <summary>
        /// A way is a channel of the legacy amplifiers.
        /// </summary>
        public int WayCount
        {
            get { return Modules.Sum(module => module.Channels.Length); }
        }

        protected virtual void InitializeMainOutputMeters(List<MeterComponentWrapper> wrapperList)
        {
        }

        /// <summary>
        /// Builds the wrappers the workspace binds to; an amplifier calls it once its own
        /// components exist, and again rebuilds them from scratch.
        /// </summary>
        protected virtual void initializeComponentsWrappers()
        {
            m_MainOutputMeters.DisposeAllThenClear();
            InitializeMainOutputMeters(m_MainOutputMeters);
            OnPropertyChanged(nameof(MainOutputMeters));
        }

        protected virtual void disposeComponentsWrappers()
        {
            m_MainOutputMeters.DisposeAllThenClear();
        }

        protected override void DisposeComponents()
        {
            disposeComponentsWrappers();
            base.DisposeComponents();
        }

        #endregion

        #region IAccessManagedObject implementation

        public string AclObjectId
        {
            get { return Id.ToString(); }
        }

        public string ObjectDescription
        {
            get { return Name; }
        }

        public IAccessManagedObject AclParent
        {
            get { return null; }
        }

        #endregion
    }
}
