using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using DalroVio.Entities.Components;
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

        protected virtual void InitializeComponents()
        {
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
