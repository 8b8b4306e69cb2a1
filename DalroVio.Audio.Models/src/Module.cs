/*
 * Models one module of an amplifier as a container of channels. It mirrors the module's remote
 * readings (ready flag, clock, auxiliary voltages, temperature) and derives a temperature state
 * from the parent amplifier's thresholds. A derived class supplies the channels, and the amplifier
 * then calls _Initialize once, which attaches the parent and index and builds the components
 * before initializing each channel. Each internal underscore entry point (link changes, command
 * reports, realign commands, status operations) runs the module's virtual hook first and then
 * forwards to every channel in array order, so subclasses override the hooks rather than the entry
 * points. The remote components stay null until initialization.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Localization;
using DalroVio.Security;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;

namespace DalroVio.Audio.Models
{
    public class Module : FeatureableComponentContainer, IModule, IAccessManagedObject, IProvideTemperature, IProvideTemperatureThresholds, IProvideReady, IRackableModule
    {
        #region Init

        protected readonly ModuleMemorySlot[] m_MemorySlots;

        /// <summary>
        /// Null until _Initialize assigns it, and _Initialize uses that null as its
        /// not-yet-initialized check.
        /// </summary>
        public Amplifier Amplifier { get; private set; }

        /// <summary>
        /// Set by _Initialize and used both to pick this module's entry from the status arrays and
        /// to build its name.
        /// </summary>
        public int Index { get; private set; }

        public Channel[] Channels { get; private set; }

        /// <summary>
        /// Gets whether the module is ready or not
        /// </summary>
        public RemoteComponent<bool> Ready { get; private set; }

        public RemoteComponent<bool> ClockActive { get; private set; }

        public RemoteComponent<double> NegativeAuxiliaryVoltage { get; private set; }

        public RemoteComponent<double> PositiveAuxiliaryVoltage { get; private set; }

        public RemoteComponent<double> Temperature { get; private set; }

        /// <summary>
        /// The warning threshold is the amplifier's TemperatureLowThreshold, the same boundary that
        /// TempProtection and the Med band use.
        /// </summary>
        public double TemperatureWarningThreshold => Amplifier.TemperatureLowThreshold;

        /// <summary>
        /// The names shift by one level here: this module's low threshold is the amplifier's
        /// TemperatureMinThreshold, not its TemperatureLowThreshold.
        /// </summary>
        public double TemperatureLowThreshold => Amplifier.TemperatureMinThreshold;

        public double TemperatureAlarmThreshold => Amplifier.TemperatureHighThreshold;

        public RemoteComponent<int> TemperaturePercentage { get; private set; }

        /// <summary>
        /// True once the remote reading reaches the amplifier's low threshold. With that threshold
        /// at 70, a reading of 70 gives true and 69.9 gives false.
        /// </summary>
        bool IProvideTemperature.TempProtection
        {
            get
            {
                return Temperature.RemoteState >= Amplifier.TemperatureLowThreshold;
            }
        }

        /// <summary>
        /// Splits the reading into three bands using the amplifier's two thresholds. With high at
        /// 90 and low at 70, a reading of 95 gives Alarm, 75 gives Med and 60 gives Low. Because it
        /// reads Temperature, it throws if called before _Initialize has built that component.
        /// </summary>
        TemperatureState IProvideTemperature.TempState
        {
            get
            {
                // The alarm test comes first because the alarm threshold is meant to be the higher
                // one. If both thresholds were 80, a reading of 85 would give Alarm and never
                // Med (the warning band).
                if (Temperature.RemoteState >= Amplifier.TemperatureHighThreshold)
                {
                    return TemperatureState.Alarm;
                }
                else if (Temperature.RemoteState >= Amplifier.TemperatureLowThreshold)
                {
                    return TemperatureState.Med;
                }
                else
                {
                    return TemperatureState.Low;
                }
            }
        }

        /// <summary>
        /// Protected, so only derived module types construct it and choose the channels. The
        /// channel set stays fixed for the module's life because Channels has a private setter.
        /// </summary>
        protected Module(Channel[] channels)
        {
            if (channels == null || channels.Length == 0)
            {
                throw new ArgumentException("At least one channel has to be provided", nameof(channels));
            }

            for (int i = 0; i < channels.Length; i++)
            {
                // Each slot is checked here so that a null fails at once with its position in the
                // parameter name, rather than later in InitializeChildren. A null third entry is
                // reported as channels[2].
                if (channels[i] == null)
                {
                    throw new ArgumentNullException($"{nameof(channels)}[{i}]");
                }
            }


            // The caller's array is kept, not copied, so later changes to its slots are seen by
            // the module.
            Channels = channels;
        }
        #endregion Init

        #region Status

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            return StatusHelper.GetBaseStatus(this, operation);
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            StatusHelper.SetBaseStatus(this, status, operation);
        }
        #endregion Status

        #region Enumeration

        /// <summary>
        /// Lists only the module's own remote readings for the container base; channel components
        /// are reached through GetChildren instead.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return ClockActive;
            yield return NegativeAuxiliaryVoltage;
            yield return PositiveAuxiliaryVoltage;
            yield return Ready;
            yield return Temperature;
        }

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            foreach (var channel in Channels)
            {
                yield return channel;
            }
        }

        #endregion Enumeration

        #region Initialization

        /// <summary>
        /// A second call throws. Parent and index are set before the three steps because
        /// InitializeComponents reads Amplifier.Model and each channel is handed this module.
        /// </summary>
        internal void _Initialize(Amplifier parent, int index)
        {
            if (Amplifier != null)
            {
                throw new InvalidOperationException("The module is already initialized");
            }

            Amplifier = parent;
            Index = index;

            Initialize();
            InitializeComponents();
            InitializeChildren();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeComponents()
        {
            // The cast throws InvalidCastException if the amplifier's model does not implement
            // IComponentAwareEntityModel. Each reading's details are looked up from the model by
            // its descriptor.
            IComponentAwareEntityModel model = (IComponentAwareEntityModel)Amplifier.Model;

            ClockActive = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(ClockActiveStateDescriptor.Instance), nameof(ClockActive));
            NegativeAuxiliaryVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(NegativeAuxiliaryVoltageStateDescriptor.Instance), nameof(NegativeAuxiliaryVoltage));
            PositiveAuxiliaryVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(PositiveAuxiliaryVoltageStateDescriptor.Instance), nameof(PositiveAuxiliaryVoltage));
            Ready = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(ReadyStateDescriptor.Instance), nameof(Ready));
            Temperature = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ModuleTemperatureStateDescriptor.Instance), nameof(Temperature));
            TemperaturePercentage = new RemoteComponent<int>(this, new RangedStateDetails<int>(-1, -1, 1000), nameof(TemperaturePercentage));
        }

        protected virtual void InitializeChildren()
        {
            for (int i = 0; i < Channels.Length; i++)
            {
                // Each channel gets its array position as its index, the same way modules get
                // theirs.
                Channels[i]._Initialize(this, i);
            }
        }
        #endregion Initialization

        #region Data Updates

        /// <summary>
        /// The module's hook runs before any channel's, so a subclass sees the failure first.
        /// </summary>
        internal void _ReportCommandFailed(Command command)
        {
            OnCommandFailed(command);

            foreach (Channel channel in Channels)
            {
                channel._ReportCommandFailed(command);
            }
        }

        protected virtual void OnCommandFailed(Command command)
        {
        }

        internal void _ReportCommandDiscarded(Command oldCommand, Command newCommand, bool deadlineResetted)
        {
            OnCommandDiscarded(oldCommand, newCommand, deadlineResetted);

            foreach (Channel channel in Channels)
            {
                channel._ReportCommandDiscarded(oldCommand, newCommand, deadlineResetted);
            }
        }

        protected virtual void OnCommandDiscarded(Command oldCommand, Command newCommand, bool deadlineResetted)
        {
        }
        #endregion Data Updates

        #region Link Updates

        internal void _OnLinkUp()
        {
            OnLinkUp();

            foreach (Channel channel in Channels)
            {
                channel._OnLinkUp();
            }
        }

        protected virtual void OnLinkUp()
        {
        }

        internal void _OnLinkDown()
        {
            OnLinkDown();

            foreach (Channel channel in Channels)
            {
                channel._OnLinkDown();
            }
        }

        /// <summary>
        /// Marks every cached remote reading as unknown once the link drops. An override that skips
        /// calling base leaves the old values in place.
        /// </summary>
        protected virtual void OnLinkDown()
        {
            ClockActive.InvalidateRemoteState();
            NegativeAuxiliaryVoltage.InvalidateRemoteState();
            PositiveAuxiliaryVoltage.InvalidateRemoteState();
            Ready.InvalidateRemoteState();
            Temperature.InvalidateRemoteState();
        }
        #endregion Link Updates

        #region Normalization

        /// <summary>
        /// Lazy: module-level commands come first, then each channel's commands in array order.
        /// Nothing runs until the result is enumerated.
        /// </summary>
        internal IEnumerable<Command> _GetRealignSubCommands()
        {
            foreach (Command cmd in GetRealignSubCommands())
            {
                yield return cmd;
            }

            foreach (Channel channel in Channels)
            {
                foreach (Command cmd in channel._GetRealignSubCommands())
                {
                    yield return cmd;
                }
            }
        }

        protected virtual IEnumerable<Command> GetRealignSubCommands()
        {
            yield break;
        }
        #endregion Normalization

        #region Status Update Operation Handlers

        /// <summary>
        /// Uses |= rather than ||, so every channel handler still runs after one has returned true.
        /// The result is true if any handler returns true, so with this class's hook unchanged it
        /// is true whatever the channels return.
        /// </summary>
        internal bool _UpdateStatusOperationHandler(UpdateStatus operation)
        {
            bool execute = OnUpdateStatusOperation(operation);

            foreach (Channel channel in Channels)
            {
                execute |= channel._UpdateStatusOperationHandler(operation);
            }

            return execute;
        }

        protected virtual bool OnUpdateStatusOperation(UpdateStatus operation)
        {
            // Index picks this module's entry, so an Index past the end of the reported module
            // list throws.
            ModuleStatus status = operation.Status.Modules[Index];

            Ready.UpdateRemoteState(status.IsReady);
            Temperature.UpdateRemoteState(status.Temperature);

            // Raised only after both updates, so listeners re-read the derived temperature values
            // against the new reading.
            OnPropertyChanged("TemperatureProtection");
            OnPropertyChanged("TemperatureState");

            return true;
        }

        internal bool _UpdateMetersOperationHandler(UpdateMeters operation)
        {
            bool execute = OnUpdateMetersOperation(operation);

            foreach (Channel channel in Channels)
            {
                execute |= channel._UpdateMetersOperationHandler(operation);
            }

            return execute;
        }

        protected virtual bool OnUpdateMetersOperation(UpdateMeters operation)
        {
            return true;
        }

        internal bool _UpdateVoltagesOperationHandler(UpdateVoltages operation)
        {
            bool execute = OnUpdateVoltagesOperation(operation);

            foreach (Channel channel in Channels)
            {
                execute |= channel._UpdateVoltagesOperationHandler(operation);
            }

            return execute;
        }

        protected virtual bool OnUpdateVoltagesOperation(UpdateVoltages operation)
        {
            VoltagesStatus status = operation.Status;

            // Each status array holds one value per module; an Index of 1 reads the second entry
            // of all three arrays.
            ClockActive.UpdateRemoteState(status.IsClockOk[Index]);
            PositiveAuxiliaryVoltage.UpdateRemoteState(status.PositiveAuxiliaryVoltages[Index]);
            NegativeAuxiliaryVoltage.UpdateRemoteState(status.NegativeAuxiliaryVoltages[Index]);

            return true;
        }

        internal bool _ReportAcceptOperationHandler(ReportAccept operation)
        {
            bool execute = OnReportAcceptOperation(operation);

            foreach (Channel channel in Channels)
            {
                execute |= channel._ReportAcceptOperationHandler(operation);
            }

            return execute;
        }

        protected virtual bool OnReportAcceptOperation(ReportAccept operation)
        {
            return true;
        }

        internal bool _ReportRejectOperationHandler(ReportReject operation)
        {
            bool execute = OnReportRejectOperation(operation);

            foreach (Channel channel in Channels)
            {
                execute |= channel._ReportRejectOperationHandler(operation);
            }

            return execute;
        }

        protected virtual bool OnReportRejectOperation(ReportReject operation)
        {
            return true;
        }
        #endregion Status Update Operation Handlers

        #region Naming

        protected override IComponentContainer GetParent()
        {
            return Amplifier;
        }

        protected override string GetContainerName()
        {
            // Index is zero-based, so Index 0 is named Module 1.
            return $"Module {Index + 1}";
        }

        protected override string GetContainerDescription()
        {
            return "The audio channels module";
        }
        #endregion Naming

        #region IRackableModule Implementation

        public ModuleMemorySlot[] MemorySlots
        {
            get { return m_MemorySlots; }
        }

        #endregion IRackableModule Implementation

        #region IAccessManagedObject implementation

        /// <summary>
        /// The ACL id is the display name, so it depends on Index. Before _Initialize, Index is 0
        /// and every such module reports Module 1.
        /// </summary>
        public string AclObjectId
        {
            get { return GetContainerName(); }
        }

        public string ObjectDescription
        {
            get { return GetContainerName(); }
        }

        public IAccessManagedObject AclParent
        {
            // Access checks climb from here to the amplifier, which is null before _Initialize.
            get { return Amplifier; }
        }

        public bool IsEditable
        {
            // Editable only when the access check passes at the RemoteOrLocalParams level.
            get { return this.Check(AmplifierAccessLevels.RemoteOrLocalParams); }
        }
        #endregion IAccessManagedObject implementation
    }
}
