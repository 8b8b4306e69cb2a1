using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.Audio.Models.Ipal.IPAL.Components.Descriptors;
using DalroVio.Audio.Models.Ipal.IPAL.Equalizer;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Audio.Models.Ipal.IPAL.Speaker;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using static DalroVio.Mathematics.ConversionHelper;
using IPALProtocol.Commands;
using IPALProtocol.Operations;

namespace DalroVio.Audio.Models.Ipal.IPAL
{
    /// <summary>
    ///     The class <see cref="IPALChannel" /> represents a channel of an IPAL amplifier.
    /// </summary>
    public class IPALChannel : BlockBase,
        IProvideMeters, IProvideSignalPresence, IProvideImpedence, IProvideOutputMute, ISafeModeProvider,
        ISupportWsMute, IProvideId, ISupportChannelVisibility, IProvideRbMute
    {
        #region Consts

        private const string NAME = "IPALChannel";
        private const string DESCRIPTION = "The IPAL channel";
        private static readonly TimeSpan m_invokeDelay = TimeSpan.FromMilliseconds(50);

        #endregion

        #region Fields

        private readonly IpalWrapper m_ipal;


        private IPALClipLimiter m_clipLimiter;

        private IPALCurrentClamp m_currentClamp;

        private IPALCurrentLimiter m_currentLimiter;

        private DynamicPressureControl m_dynamicPressureControl;

        private IPALEfficiencyProtection m_efficiencyProtection;

        private IPALEnergySave m_energySave;

        private IPALEqualizer m_equalizer;

        private IPALExcursionLimiter m_excursionLimiter;

        private IPALGate m_gate;

        private PhysicalSpeaker m_physicalSpeaker;

        private IPALPowerLimiter m_powerLimiter;

        private IPALThermalLimiter m_thermalLimiter;

        private VirtualSpeaker m_virtualSpeaker;

        private IPALVoltagePeakLimiter m_voltagePeakLimiter;

        private IPALVoltageRMSLimiter m_voltageRmsLimiter;

        #endregion

        #region Constructors

        /// <summary>
        ///     Creates an instance of <see cref="IPALChannel" />.
        /// </summary>
        /// <param name="parent">
        ///     The parent <see cref="IpalWrapper" /> device.
        /// </param>
        /// <param name="index">
        ///     The index of the channel.
        /// </param>
        public IPALChannel(IpalWrapper parent, int index) : base("Channel." + index, parent)
        {
            // m_ipal is assigned only on the next line and is readonly, so this check runs before
            // any parent is stored.
            if (Ipal != null) throw new InvalidOperationException("The channel is already initialized!");
            // The parent must be stored before InitializeComponents, which reads Ipal.Model for
            // every state descriptor.
            m_ipal = parent;
            GlobalIndex = index;

            // Components are created before the child blocks. The misc-flag lambdas below read
            // EfficiencyProtection and DynamicPressureControl only when a value is sent, so no
            // edit may be sent before initializeChildrens has run.
            InitializeComponents();
            // The factories are virtual and are called from this constructor. An override
            // therefore runs before a derived class's constructor body, and fields that body
            // assigns are still unset.
            initializeChildrens();
        }

        /// <summary>
        /// Chooses the pressure meter range from the 20 pressure-sensor gain flag. When the flag is
        /// on, the Pressure20 descriptor's numerical details apply; otherwise the plain pressure
        /// descriptor's details apply. It is registered at the end of the
        /// IsPressureSensorGain20Enabled setup, so it runs on every editable-state change of that
        /// flag.
        /// </summary>
        private void UpdatePressureMeterRange(object sender, PropertyChangedEventArgs e)
        {
            var pressureStatedetails = IsPressureSensorGain20Enabled.EditableState
                ? Ipal.Model.GetStateDetails<NumericalStateDetails>(Pressure20StateDescriptor.Instance)
                : Ipal.Model.GetStateDetails<NumericalStateDetails>(PressureStateDescriptor.Instance);

            Ipal.Pressure.UpdateStateDetails(pressureStatedetails);
        }

        /// <summary>
        /// Each block is created through its virtual factory, stored in its field, and then added
        /// through the matching property. The property only returns the field, so the field must be
        /// assigned first; otherwise AddBlock would receive null.
        /// </summary>
        private void initializeChildrens()
        {
            m_equalizer = getEqualizer();
            AddBlock(Equalizer);

            m_clipLimiter = getClipLimiter();
            AddBlock(ClipLimiter);

            m_currentClamp = getCurrentClamp();
            AddBlock(CurrentClamp);

            m_powerLimiter = getPowerLimiter();
            AddBlock(PowerLimiter);

            m_thermalLimiter = getThermalLimiter();
            AddBlock(ThermalLimiter);

            m_currentLimiter = getCurrentLimiter();
            AddBlock(CurrentLimiter);

            m_excursionLimiter = getExcursionLimiter();
            AddBlock(ExcursionLimiter);

            m_voltageRmsLimiter = getVoltageRMSLimiter();
            AddBlock(VoltageRMSLimiter);

            m_voltagePeakLimiter = getVoltagePeakLimiter();
            AddBlock(VoltagePeakLimiter);

            m_virtualSpeaker = getVirtualSpeaker();
            AddBlock(VirtualSpeaker);

            m_physicalSpeaker = getPhysicalSpeaker();
            AddBlock(PhysicalSpeaker);

            m_dynamicPressureControl = getDynamicPressureControl();
            AddBlock(DynamicPressureControl);

            m_gate = getGate();
            AddBlock(Gate);

            m_energySave = getEnergySave();
            AddBlock(EnergySave);

            m_efficiencyProtection = getEfficiencyProtection();
            AddBlock(EfficiencyProtection);

        }

        #endregion

        #region Properties

        #region ISafeModeProvider

        /// <inheritdoc />
        public RemoteableComponent.WithCommand<bool> SafeMode { get; private set; }

        #endregion

        /// <inheritdoc />
        uint IProvideId.MyId => (uint)Index;

        #region IImpedance

        /// <inheritdoc />
        public RemoteComponent<double> ProvideImpedence => null;

        /// <inheritdoc />
        public RemoteComponent<bool> IsImpedanceNotValid => null;

        #endregion

        #region IMeters

        /// <inheritdoc />
        public IRemoteComponent<double> VoltageMeter => Ipal.OutputVoltage;

        /// <inheritdoc />
        public IRemoteComponent<double> CurrentMeter => Ipal.OutputCurrent;

        #endregion

        #region IProvideOutMute

        /// <inheritdoc />
        public IEditableComponent<bool> ProvideOutMute => Mute;

        #endregion


        #region IProvideSignalPresence

        /// <inheritdoc />
        public RemoteComponent<bool> SignalPresence => Ipal.Signal;

        #endregion


        /// <inheritdoc />
        public IRemoteableComponent<LockingType> SupportChannelVisibility { get; private set; }

        #region IpalModels

        /// <summary>
        ///     The parent <see cref="IpalWrapper" /> device.
        /// </summary>
        /// <value>
        ///     A reference to the <see cref="IpalWrapper" />
        /// </value>
        public IpalWrapper Ipal => m_ipal;

        /// <summary>
        ///     The <see cref="IPALEqualizer" /> of the block.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALEqualizer" />.
        /// </value>
        public IPALEqualizer Equalizer => m_equalizer;

        /// <summary>
        ///     Referenz to the <see cref="IPALCurrentLimiter" />.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALCurrentLimiter" />.
        /// </value>
        public IPALCurrentLimiter CurrentLimiter => m_currentLimiter;

        /// <summary>
        ///     Referenz to the <see cref="IPALCurrentClamp" />.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALCurrentClamp" />.
        /// </value>
        public IPALCurrentClamp CurrentClamp => m_currentClamp;

        /// <summary>
        ///     Referenz to the <see cref="IPALClipLimiter" />.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALClipLimiter" />.
        /// </value>
        public IPALClipLimiter ClipLimiter => m_clipLimiter;

        /// <summary>
        ///     Referenz to the <see cref="IPALPowerLimiter" />.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALPowerLimiter" />.
        /// </value>
        public IPALPowerLimiter PowerLimiter => m_powerLimiter;

        /// <summary>
        ///     Referenz to the <see cref="IPALThermalLimiter" />.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALThermalLimiter" />.
        /// </value>
        public IPALThermalLimiter ThermalLimiter => m_thermalLimiter;

        /// <summary>
        ///     Referenz to the <see cref="IPALExcursionLimiter" />.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALExcursionLimiter" />.
        /// </value>
        public IPALExcursionLimiter ExcursionLimiter => m_excursionLimiter;

        /// <summary>
        ///     Referenz to the <see cref="IPALVoltageRMSLimiter" />.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALVoltageRMSLimiter" />.
        /// </value>
        public IPALVoltageRMSLimiter VoltageRMSLimiter => m_voltageRmsLimiter;

        /// <summary>
        ///     Referenz to the <see cref="IPALVoltagePeakLimiter" />.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALVoltagePeakLimiter" />.
        /// </value>
        public IPALVoltagePeakLimiter VoltagePeakLimiter => m_voltagePeakLimiter;

        /// <summary>
        ///     Referenz to the virtual speaker.
        /// </summary>
        /// <value>
        ///     The virtual speaker.
        /// </value>
        public VirtualSpeaker VirtualSpeaker => m_virtualSpeaker;

        /// <summary>
        ///     Referenz to the physical speaker.
        /// </summary>
        /// <value>
        ///     The physical speaker.
        /// </value>
        public PhysicalSpeaker PhysicalSpeaker => m_physicalSpeaker;

        /// <summary>
        ///     Referenz to the dynamic pressure control.
        /// </summary>
        /// <value>
        ///     The dynamic pressure control.
        /// </value>
        public DynamicPressureControl DynamicPressureControl => m_dynamicPressureControl;

        /// <summary>
        ///     The <see cref="IPALGate" /> of the block.
        /// </summary>
        /// <value>
        ///     The <see cref="IPALGate" />.
        /// </value>
        public IPALGate Gate => m_gate;

        /// <summary>
        ///     Provide the efficiency protection state.
        /// </summary>
        public IPALEfficiencyProtection EfficiencyProtection => m_efficiencyProtection;

        /// <summary>
        ///     Provide the energy save state.
        /// </summary>
        public IPALEnergySave EnergySave => m_energySave;

        #endregion

        #region DalroVio components

        /// <inheritdoc />
        public ChannelIdentifier ChannelId => (ChannelIdentifier)(byte)GlobalIndexForUser;

        /// <inheritdoc />
        public Polarity PhaseReversed { get; private set; }

        /// <inheritdoc />
        public Delay Delay { get; private set; }

        /// <inheritdoc />
        public DoubleComponent OverCurrentProtectionThreshold { get; private set; }

        /// <inheritdoc />
        public Gain InternalGain { get; private set; }

        /// <inheritdoc />
        public RemoteableComponent.WithCommand<ModeIPAL> Mode { get; private set; }

        /// <inheritdoc />
        public DoubleComponent SafeModePowerLimiterSet { get; private set; }
        /// <inheritdoc />
        public DoubleComponent Rp { get; private set; }

        /// <inheritdoc />
        public DoubleComponent ActiveInductance { get; private set; }

        /// <inheritdoc />
        public RemoteableComponent.WithCommand<bool> IsExternalGainDisabled { get; private set; }

        /// <inheritdoc />
        public RemoteableComponent.WithCommand<bool> IsPressureSensorGain20Enabled { get; private set; }

        /// <inheritdoc />
        public Mute Mute { get; private set; }

        #endregion

        /// <inheritdoc />
        public string Name => "IPALChannel " + GlobalIndexForUser; // 0 based to 1 based

        /// <inheritdoc />
        public MutePriority MuteInvokePriority { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Initializes atributes and subcomponents of a device.
        /// </summary>
        protected void InitializeComponents()
        {
            var model = Ipal.Model;

            // The mute lambda reads this value each time it sends, not when it is built. A later
            // change to MuteInvokePriority therefore affects the next mute command.
            MuteInvokePriority = MutePriority.High;

            #region Create Components and Add them

            #region PhaseReversed

            var tmpPhaseReversedStateDetails =
                model.GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance);

            PhaseReversed = new Polarity(this
                , tmpPhaseReversedStateDetails
                , value => InvokeCommand(new SetChannelPhaseReversedCommand(
                    value ? IPALCommon.ProtocolData.IPALParameters.ChannelReversedType.Reverse
                        : IPALCommon.ProtocolData.IPALParameters.ChannelReversedType.Normal))
                , IsNotInitializing
                , nameof(PhaseReversed));
            AddComponent(PhaseReversed);

            #endregion

            #region Delay

            // The delay descriptor's numerical details set the range the Delay component uses.
            var tmpDelayStateDetails =
                model.GetStateDetails<NumericalChangeableStateDetails>(GlobalDelayStateDescriptor.Instance);

            // DecodeValue multiplies by 1000 and EncodeValue divides by 1000, so 2000 encodes to 2
            // and 2 decodes back to 2000. The command takes an int, so the cast drops any
            // fraction: 12.7 is sent as 12.
            Delay = new Delay(this,
                tmpDelayStateDetails,
                value => { InvokeCommand(new SetChannelDelayCommand((int)value)); },
                IsNotInitializing,
                nameof(Delay)) { DecodeValue = value => value * 1e3, EncodeValue = value => value / 1e3 };
            AddComponent(Delay);

            #endregion

            #region Mute

            // The mute command carries the channel id and the current MuteInvokePriority along
            // with the value.
            Mute = new Mute(this,
                model.GetStateDetails<BooleanStateDetails>(DeviceMuteStateDescriptor.Instance),
                value => InvokeCommand(new SetIpalMute(ChannelId, value, MuteInvokePriority)),
                IsNotInitializing,
                nameof(Mute));
            AddComponent(Mute);

            #endregion

            #region OverCurrentProtectionThreshold

            // The threshold is cast to ushort, so the value must lie within 0 to 65535 and any
            // fraction is dropped: 300.9 is sent as 300.
            OverCurrentProtectionThreshold = new DoubleComponent(this,
                model.GetStateDetails<NumericalChangeableStateDetails>(
                    CurrentProtectionStateDescriptor.Instance),
                value => InvokeCommand(new SetChannelOverCurrentProtectionThresholdCommand((ushort)value)),
                IsNotInitializing,
                nameof(OverCurrentProtectionThreshold));
            AddComponent(OverCurrentProtectionThreshold);

            #endregion

            #region InternalGain

            // Gain uses the internal-gain descriptor for its range and step.
            var tmpInternalGainStateDetails =
                model.GetStateDetails<NumericalChangeableStateDetails>(InternalGainStateDescriptor.Instance);

            // DecodeValue multiplies by 10 and EncodeValue divides by 10, so 35 encodes to 3.5 and
            // 3.5 decodes back to 35. The int cast drops any fraction, so 35.6 is sent as 35.
            InternalGain = new Gain(this,
                tmpInternalGainStateDetails,
                value => InvokeCommand(new SetChannelInternalGainCommand((int)value)),
                IsNotInitializing,
                nameof(InternalGain)) { DecodeValue = value => value * 10, EncodeValue = value => value / 10 };
            AddComponent(InternalGain);

            #endregion

            #region Mode

            var tmpModeStateDetails = model.GetStateDetails<StateDetails<ModeIPAL>>(IpalModeStateDescriptor.Instance);
            // Only ModeIPAL.Speaker maps to the Speaker protocol mode; every other value is sent
            // as Power.
            Mode = new RemoteableComponent.WithCommand<ModeIPAL>(this,
                tmpModeStateDetails,
                value => InvokeCommand(new SetChannelModeCommand(
                    value == ModeIPAL.Speaker ? IPALCommon.ProtocolData.IPALParameters.ChannelModeType.Speaker
                        : IPALCommon.ProtocolData.IPALParameters.ChannelModeType.Power)),
                IsNotInitializing,
                nameof(Mode));
            AddComponent(Mode);

            #endregion

            #region SafeMode

            // SafeMode is sent as Enable or Disable. It is also kept out of the status registry in
            // GetStatus and SetStatus.
            SafeMode = new RemoteableComponent.WithCommand<bool>(this,
                model.GetStateDetails<BooleanStateDetails>(SafeModeStateDescriptor.Instance),
                value => InvokeCommand(new SetChannelSafeModeCommand(
                    value ? IPALCommon.ProtocolData.IPALParameters.EnableDisableType.Enable
                        : IPALCommon.ProtocolData.IPALParameters.EnableDisableType.Disable)),
                IsNotInitializing,
                nameof(SafeMode));
            AddComponent(SafeMode);

            #endregion

            #region SafeModePowerLimiterSet

            // The safe-mode power limit is cast to ushort, so it must lie within 0 to 65535 and
            // any fraction is dropped.
            SafeModePowerLimiterSet = new DoubleComponent(this,
                model.GetStateDetails<NumericalChangeableStateDetails>(
                    SafeModePowerLimiterStateDescriptor.Instance),
                value => InvokeCommand(new SetChannelSafeModePowerLimiterSetCommand((ushort)value)),
                IsNotInitializing,
                nameof(SafeModePowerLimiterSet));
            AddComponent(SafeModePowerLimiterSet);

            #endregion

            #region Rp

            // Rp is cast to uint, so it must not be negative and any fraction is dropped.
            Rp = new DoubleComponent(this,
                model.GetStateDetails<NumericalChangeableStateDetails>(RpStateDescriptor.Instance),
                value => InvokeCommand(new SetChannelRpCommand((uint)value)),
                IsNotInitializing,
                nameof(Rp));
            AddComponent(Rp);

            #endregion

            #region ActiveInductance

            // The inductance is narrowed to float for the command, so precision beyond float is
            // lost.
            ActiveInductance = new DoubleComponent(this,
                model.GetStateDetails<NumericalChangeableStateDetails>(ActiveInductanceStateDescriptor.Instance),
                value => InvokeCommand(new SetActiveInductanceCommand((float)value)),
                IsNotInitializing,
                nameof(ActiveInductance));
            AddComponent(ActiveInductance);

            #endregion


            #region IsExternalGainDisabled

            // A single miscellaneous command carries four flags. Each setter fills in the other
            // three from their current editable states, so changing one flag resends the others
            // unchanged. The high-pass pressure filter flag is sent inverted. The flag starts as
            // false until a device reply updates it.
            IsExternalGainDisabled = new RemoteableComponent.WithCommand<bool>(this,
                new BooleanStateDetails(false),
                value => InvokeCommand(new SetChannelMiscellaneousCommand(value,
                    EfficiencyProtection.Enable.EditableState,
                    IsPressureSensorGain20Enabled.EditableState, !DynamicPressureControl.HighPassPressureFilterEnable.EditableState)),
                IsNotInitializing,
                nameof(IsExternalGainDisabled));
            AddComponent(IsExternalGainDisabled);
                #endregion

            #region IsPressureSensorGain20Enabled

            // This flag uses the same four-flag command. Here the new value takes the
            // pressure-gain slot and the other three come from current state, with the filter flag
            // inverted.
            IsPressureSensorGain20Enabled = new RemoteableComponent.WithCommand<bool>(this,
                new BooleanStateDetails(false),
                value => InvokeCommand(new SetChannelMiscellaneousCommand(IsExternalGainDisabled.EditableState,
                    EfficiencyProtection.Enable.EditableState,
                    value, !DynamicPressureControl.HighPassPressureFilterEnable.EditableState)),
                IsNotInitializing,
                nameof(IsPressureSensorGain20Enabled));
            AddComponent(IsPressureSensorGain20Enabled);

            // Keeps the pressure meter range in step with this flag whenever its editable state
            // changes.
            IsPressureSensorGain20Enabled.ExecuteOnEditableStateChanged(UpdatePressureMeterRange);
            #endregion

            #region Channel Specific Lock - Visibility

            // The lock starts at NoLock and no device command is attached, so it changes only
            // through remote state.
            SupportChannelVisibility = new RemoteableComponent<LockingType>(this,
                new StateDetails<LockingType>(LockingType.NoLock));

            #endregion

            #endregion
        }

        /// <summary>
        /// This exposes the protected virtual list to the rest of the assembly, so overrides in
        /// derived channels are honoured.
        /// </summary>
        internal IEnumerable<Command> _GetInitializationSubCommands()
        {
            return GetInitializationSubCommands();
        }

        #region Virtuals

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALClipLimiter" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALClipLimiter getClipLimiter()
        {
            return new IPALClipLimiter(this);
        }

        /// <inheritdoc />
        protected override string GetContainerDescription()
        {
            return DESCRIPTION;
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALCurrentClamp" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALCurrentClamp getCurrentClamp()
        {
            return new IPALCurrentClamp(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALCurrentLimiter" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALCurrentLimiter getCurrentLimiter()
        {
            return new IPALCurrentLimiter(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="DynamicPressureControl" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual DynamicPressureControl getDynamicPressureControl()
        {
            return new DynamicPressureControl(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALEfficiencyProtection" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALEfficiencyProtection getEfficiencyProtection()
        {
            return new IPALEfficiencyProtection(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALEnergySave" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALEnergySave getEnergySave()
        {
            return new IPALEnergySave(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALEqualizer" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALEqualizer getEqualizer()
        {
            return new IPALEqualizer(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALExcursionLimiter" /> implementation for the spare limiter 1.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALExcursionLimiter getExcursionLimiter()
        {
            return new IPALExcursionLimiter(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALGate" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALGate getGate()
        {
            return new IPALGate(this);
        }

        /// <summary>
        ///     The virtual method to get the <see cref="Command" />s that need to be executed after initialization.
        /// </summary>
        /// <returns>
        ///     An enumeration of <see cref="Command" />.
        /// </returns>
        protected virtual IEnumerable<Command> GetInitializationSubCommands()
        {
            // Three requests are sent in this order: the parameterless one first, then Channel_2,
            // then Channel_1. The replies arrive as the operations handled in
            // HandleChannelOperations.
            yield return new GetDSPAllParamsCommand();
            yield return new GetDSPAllParamsCommand(IPALCommon.ProtocolData.IPALParameters.AllParametersType.Channel_2);
            yield return new GetDSPAllParamsCommand(IPALCommon.ProtocolData.IPALParameters.AllParametersType.Channel_1);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="PhysicalSpeaker" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual PhysicalSpeaker getPhysicalSpeaker()
        {
            return new PhysicalSpeaker(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALPowerLimiter" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALPowerLimiter getPowerLimiter()
        {
            return new IPALPowerLimiter(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="IPALThermalLimiter" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual IPALThermalLimiter getThermalLimiter()
        {
            return new IPALThermalLimiter(this);
        }

        /// <summary>
        ///     The virtual method to hand over an own <see cref="VirtualSpeaker" /> implementation.
        /// </summary>
        /// <returns>
        ///     The created instance.
        /// </returns>
        protected virtual VirtualSpeaker getVirtualSpeaker()
        {
            return new VirtualSpeaker(this);
        }

        protected virtual IPALVoltagePeakLimiter getVoltagePeakLimiter()
        {
            return new IPALVoltagePeakLimiter(this);
        }

        protected virtual IPALVoltageRMSLimiter getVoltageRMSLimiter()
        {
            return new IPALVoltageRMSLimiter(this);
        }

        /// <inheritdoc />
        public virtual bool CanBeGroupedBy(IGroup group)
        {
            // An IPAL channel never joins a group, whatever group is passed.
            return false;
        }

        /// <inheritdoc />
        public override DalroVio.Entities.BaseStatus GetStatus(StatusOperation operation = StatusOperation.Set)
        {
            // SafeMode and Mute are removed by their lower-cased component names, so a saved
            // status never carries them.
            var status = base.GetStatus(operation);
            status.Registry.Remove(SafeMode.Name.ToLower());
            status.Registry.Remove(Mute.Name.ToLower());
            return status;
        }

        /// <summary>
        /// Applies one device reply to this channel's settings and blocks. It returns false for any
        /// operation type not handled here.
        /// </summary>
        public bool HandleChannelOperations(Operation operation)
        {
            if(operation is DSPAllParametersChannelOperation)
            {
                // Every plain setting is updated from the reply before the speaker and processing
                // blocks are handled.
                var Data = ((DSPAllParametersChannelOperation)operation).Data;

                Delay.UpdateRemoteState(Data.Delay);
                InternalGain.UpdateRemoteState(Data.InternalGain);
                PhaseReversed.UpdateRemoteState(Data.PhaseReversed == IPALCommon.ProtocolData.IPALParameters.ChannelReversedType.Reverse);
                OverCurrentProtectionThreshold.UpdateRemoteState(Data.OverCurrentProtection);
                // Any protocol mode other than Speaker is stored as ModeIPAL.Pressure.
                Mode.UpdateRemoteState(Data.Mode == IPALCommon.ProtocolData.IPALParameters.ChannelModeType.Speaker ? ModeIPAL.Speaker : ModeIPAL.Pressure);
                SafeMode.UpdateRemoteState(Data.SafeMode == IPALCommon.ProtocolData.IPALParameters.EnableDisableType.Enable);
                SafeModePowerLimiterSet.UpdateRemoteState(Data.SafeModeThreshold);
                Rp.UpdateRemoteState(Data.Rp);
                ActiveInductance.UpdateRemoteState(Data.ActiveInductance);
                IsExternalGainDisabled.UpdateRemoteState(Data.IsExternalGainDisabled);
                IsPressureSensorGain20Enabled.UpdateRemoteState(Data.IsPressureSensorGain20Enabled);

                // The non-short-circuit & runs every block handler even after one returns false.
                // The result is true only when all six succeed.
                return PhysicalSpeaker.HandleUpdateOperation(Data.PhysicalSpkModParams)
                       & VirtualSpeaker.HandleUpdateOperation(Data.VirtualSpkModParams)
                       & DynamicPressureControl.HandleUpdateOperation(Data.PressureModParams)
                       & Gate.HandleUpdateOperation(Data.GateParams)
                       & EnergySave.HandleUpdateOperation(Data.EnergySaveParams)
                       & EfficiencyProtection.HandleUpdateOperation(Data.EfficiencyProtectionParams);

            }
            // This branch is reached only for equalizer operations, because the channel branch has
            // already returned.
            if (operation is DSPAllParametersEqualizerOperation)
            {
                // The result comes straight from the equalizer handler.
                return this.Equalizer.HandleEqualizerOperatgion((DSPAllParametersEqualizerOperation)operation);
            }
            // The limiter results are ignored, so this branch always ends in the final return
            // true. The spare limiters 1 to 3 feed the excursion, RMS voltage and peak voltage
            // limiters in that order.
            if (operation is DSPAllParametersLimiterOperation)
            {
                var data = ((DSPAllParametersLimiterOperation)operation).Data;
                CurrentClamp.HandleUpdateOperation(data.CurrentClamp);
                CurrentLimiter.HandleUpdateOperation(data.CurrentLimiter);
                ClipLimiter.HandleUpdateOperation(data.ClipLimiter);
                PowerLimiter.HandleUpdateOperation(data.PowerLimiter);
                ThermalLimiter.HandleUpdateOperation(data.ThermalLimiter);
                ExcursionLimiter.HandleUpdateOperation(data.SpareLimiter1);
                VoltageRMSLimiter.HandleUpdateOperation(data.SpareLimiter2);
                VoltagePeakLimiter.HandleUpdateOperation(data.SpareLimiter3);
            }
            else
            {
                // Any other operation type is reported as not handled.
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public override void SetStatus(DalroVio.Entities.BaseStatus status, StatusOperation operation = StatusOperation.Set)
        {
            // The entries are removed from the caller's status object before the base applies it.
            // That object loses the keys too, and mute and safe mode keep their current values.
            status.Registry.Remove(SafeMode.Name.ToLower());
            status.Registry.Remove(Mute.Name.ToLower());
            base.SetStatus(status, operation);
        }

        /// <summary>
        /// This returns the same Mute instance as ProvideOutMute.
        /// </summary>
        public IEditableComponent<bool> ProvideMute => Mute;

        #endregion

        #endregion
    }
}
