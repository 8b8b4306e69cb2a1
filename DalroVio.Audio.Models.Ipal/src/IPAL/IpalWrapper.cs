/*
 * Wraps an IPAL amplifier as a processing block that owns one IPALChannel, exposes its meters and
 * status flags as remote components, and turns edits into IPAL protocol commands. The constructor
 * creates the channel, subscribes to its thermal limiter threshold and adds it as a child block.
 * InnerInitialize builds the meter and status components after base initialization, and
 * DisposeComponents removes the subscription. Temperature state comes from fixed thresholds plus
 * that limiter threshold. Preset-modifying commands are preceded by a preset-modified flag, and
 * status snapshots drop the name and lock password, which CheckBaseStatusData compares against the
 * local password.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Ipal.IPAL.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using IPALProtocol.Commands;
using IPALProtocol.Interfaces;
using NumericalStateDetails = DalroVio.Audio.Components.Details.NumericalStateDetails;

namespace DalroVio.Audio.Models.Ipal.IPAL
{
    public partial class IpalWrapper : AmplifierWrapperProcessingBlock, IProvideTemperature, IProvideTemperatureThresholds, IProvideReady, IProvideMainsPresence, ISupportBaseStatusValidation
    {
        /// <summary>
        /// Assigned once in the constructor; DisposeComponents unsubscribes from this same
        /// instance, so it must not be swapped.
        /// </summary>
        private readonly IPALChannel m_channel;

        #region Component Details Stuff

        /// <summary>
        /// Static, so every wrapper instance shares it. Its entries take precedence over the base
        /// lookup in GetStateDetailsInternal and supply fixed defaults for the password and locking
        /// states.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<Enum, IStateDetails>() { { StateDetailsEnum.Password, new StateDetails<string>("0") }, { StateDetailsEnum.LockPassword, new StateDetails<string>("") }, { StateDetailsEnum.LockingType, new StateDetails<int>(1) }, { StateDetailsEnum.PasswordProtected, new StateDetails<DalroVio.Entities.Components.LockingType>(DalroVio.Entities.Components.LockingType.None) } };

        #endregion

        public IPALChannel Channel
        {
            get { return m_channel; }
        }

        public RemoteComponent<double> InputVoltage { get; private set; }
        public RemoteComponent<double> Pressure { get; private set; }
        public RemoteComponent<double> OutputVoltage { get; private set; }
        public RemoteComponent<double> OutputCurrent { get; private set; }
        public RemoteComponent<double> MeanPower { get; private set; }
        public RemoteComponent<double> Power { get; private set; }
        public RemoteComponent<double> Excursion { get; private set; }
        public RemoteComponent<double> RMSCurrent { get; private set; }
        public RemoteComponent<double> AvgAcouPower { get; private set; }
        public RemoteComponent<double> AvgRar { get; private set; }
        public RemoteComponent<double> CurrentLimiterGainRed { get; private set; }
        public RemoteComponent<double> PowerLimiterGainRed { get; private set; }
        public RemoteComponent<double> CurrentClampGainRed { get; private set; }
        public RemoteComponent<double> ClipLimiterGainRed { get; private set; }
        public RemoteComponent<double> ThermalLimiterGainRed { get; private set; }
        public RemoteComponent<double> ExcursionLimiterGainRed { get; private set; }
        public RemoteComponent<double> AcouEfficiency { get; private set; }
        public RemoteComponent<double> NominalImpedance { get; private set; }
        public RemoteComponent<double> RMSVoltage { get; private set; }
        public RemoteComponent<double> Temperature { get; private set; }
        public RemoteComponent<int> TemperaturePercentage { get; private set; }

        /// <summary>
        /// Fixed thresholds compared directly with Temperature.RemoteState, ordered low 60 &lt;
        /// warning 70 &lt; alarm 80; TempState and TempProtection rely on that ordering.
        /// </summary>
        public double TemperatureWarningThreshold
        {
            get { return 70.0; }
        }

        public double TemperatureLowThreshold
        {
            get { return 60.0; }
        }

        public double TemperatureAlarmThreshold
        {
            get { return 80.0; }
        }

        /// <summary>
        /// True only strictly above the warning threshold: 70.0 gives false, 70.1 gives true.
        /// </summary>
        public bool TempProtection
        {
            get { return Temperature.RemoteState > TemperatureWarningThreshold; }
        }

        public TemperatureState TempState
        {
            get
            {
                TemperatureState eState = TemperatureState.Normal;

                // Bands are checked from the top down to a fallback. For example, 65 is above 60
                // and at most 70, so Cold; 75 is Hot; 80 or more is Shutdown. At or below 60 the
                // channel's thermal limiter threshold decides: 55 with a limiter threshold of 50
                // gives Cold, and with 58 it stays Normal.
                if (Temperature.RemoteState > TemperatureLowThreshold && Temperature.RemoteState <= TemperatureWarningThreshold)
                    eState = TemperatureState.Cold;
                else if (Temperature.RemoteState > TemperatureWarningThreshold && Temperature.RemoteState < TemperatureAlarmThreshold)
                    eState = TemperatureState.Hot;
                else if (Temperature.RemoteState >= TemperatureAlarmThreshold)
                    eState = TemperatureState.Shutdown;
                else if (Temperature.RemoteState >= Channel.ThermalLimiter.Threshold.EditableState)
                    eState = TemperatureState.Cold;

                return eState;
            }
        }

        public RemoteComponent<ProtectionType> Protection { get; private set; }
        public RemoteComponent<bool> MainsPresence { get; private set; }
        /// <summary>
        /// Always true, so mains presence is reported as available for this model.
        /// </summary>
        public bool CanMains { get { return true; } }

        public RemoteComponent<bool> LastOnOff { get; private set; }
        public RemoteComponent<bool> Ready { get; private set; }
        public RemoteComponent<bool> OnOff { get; private set; }
        public RemoteComponent<bool> PowerSaving { get; private set; }
        public RemoteComponent<bool> Idle { get; private set; }
        public RemoteComponent<bool> DPCConnected { get; private set; }
        public RemoteComponent<bool> Signal { get; private set; }
        public RemoteComponent<double> ProtectionCount { get; private set; }
        public RemoteComponent<double> LoadImpedance { get; private set; }
        public RemoteComponent<double> MaxOutputVoltage { get; private set; }

        public RemoteComponent<bool> ClipLimiterEnable { get; private set; }
        public RemoteComponent<bool> PowerLimiterEnable { get; private set; }
        public RemoteComponent<bool> CurrentClampEnable { get; private set; }
        public RemoteComponent<bool> CurrentLimiterEnable { get; private set; }
        public RemoteComponent<bool> ThermalLimiterEnable { get; private set; }
        public RemoteComponent<bool> ExcursionLimiterEnable { get; private set; }
        public RemoteComponent<bool> VoltageRMSLimiterEnable { get; private set; }

        public RemoteComponent<double> ExternalGain { get; private set; }

        public StringComponent LockPassword { get; private set; }

        public RemoteComponent<string> CurrentPresetName { get; private set; }
        public RemoteComponent<int> CurrentPresetNumber { get; private set; }
        public RemoteComponent<bool> PresetModified { get; private set; }

        public RemoteableComponent.WithCommand<bool> DisableDpcWarnings { get; private set; }

        #region Public Constructors

        /// <summary>
        /// The base constructor runs first, then the channel is created; it must exist before the
        /// threshold subscription and AddBlock below.
        /// </summary>
        public IpalWrapper(IPAL parent, string blockId = "IPAL") : base(blockId, parent)
        {
            m_channel = initializeChannel();
            // The last branch of TempState reads this threshold, so any change to it re-raises
            // TempState for listeners.
            m_channel.ThermalLimiter.Threshold.PropertyChanged += ThermalLimiterThreshold_PropertyChanged;
            AddBlock(Channel);
        }

        protected override void DisposeComponents()
        {
            // Removes the handler added in the constructor before base disposal, so the channel's
            // threshold stops holding a reference to this wrapper.
            m_channel.ThermalLimiter.Threshold.PropertyChanged -= ThermalLimiterThreshold_PropertyChanged;
            base.DisposeComponents();
        }

        private void ThermalLimiterThreshold_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(TempState));
        }

        #endregion

        private IPALChannel initializeChannel()
        {
            // Falls back to channel index 0 when an override of getChannel returns null, so
            // m_channel is never null after construction.
            return getChannel() ?? new IPALChannel(this, 0);
        }

        /// <summary>
        /// Virtual hook called from the constructor: an override runs before the derived class's
        /// constructor body, so it cannot rely on state that body sets.
        /// </summary>
        protected virtual IPALChannel getChannel()
        {
            return new IPALChannel(this, 0);
        }

        #region Protected methods

        /// <summary>
        /// Base initialization completes before the meter and status components are created; the
        /// meter helper reads Model for each component's state details.
        /// </summary>
        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            initializeDeviceMeters();
            initializeDeviceStatus();
        }

        #endregion

        private void initializeDeviceMeters()
        {
            // Each meter follows two steps: build a double component from the model's numerical
            // details for its descriptor, then register it with AddComponent so it belongs to this
            // block.
            IProvideStateDetails model = Model;

            InputVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(InputVoltageStateDescriptor.Instance), "InputVoltage");
            AddComponent(InputVoltage);
            Pressure = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(PressureStateDescriptor.Instance), "Pressure");
            AddComponent(Pressure);
            // The namespace is named explicitly here rather than left to the two imported
            // descriptor namespaces.
            OutputVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(Models.Components.Descriptors.OutputVoltageStateDescriptor.Instance), "OutputVoltage");
            AddComponent(OutputVoltage);
            OutputCurrent = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(Models.Components.Descriptors.OutputCurrentStateDescriptor.Instance), "OutputCurrent");
            AddComponent(OutputCurrent);
            MeanPower = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(MeanPowerStateDescriptor.Instance), "MeanPower");
            AddComponent(MeanPower);
            Power = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(Models.Components.Descriptors.PowerStateDescriptor.Instance), "Power");
            AddComponent(Power);
            Excursion = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ExcursionStateDescriptor.Instance), "Excursion");
            AddComponent(Excursion);
            RMSCurrent = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(RMSCurrentStateDescriptor.Instance), "RMSCurrent");
            AddComponent(RMSCurrent);
            AvgAcouPower = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AvgAcouPowerStateDescriptor.Instance), "AvgAcouPower");
            AddComponent(AvgAcouPower);
            AvgRar = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AvgRarStateDescriptor.Instance), "AvgRar");
            AddComponent(AvgRar);
            CurrentLimiterGainRed = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(CurrentLimiterGainRedStateDescriptor.Instance), "CurrentLimiterGainRed");
            AddComponent(CurrentLimiterGainRed);
            PowerLimiterGainRed = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(PowerLimiterGainRedStateDescriptor.Instance), "PowerLimiterGainRed");
            AddComponent(PowerLimiterGainRed);
            CurrentClampGainRed = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(CurrentClampGainRedStateDescriptor.Instance), "CurrentClampGainRed");
            AddComponent(CurrentClampGainRed);
            ClipLimiterGainRed = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ClipLimiterGainRedStateDescriptor.Instance), "ClipLimiterGainRed");
            AddComponent(ClipLimiterGainRed);
            ThermalLimiterGainRed = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ThermalLimiterGainRedStateDescriptor.Instance), "ThermalLimiterGainRed");
            AddComponent(ThermalLimiterGainRed);
            ExcursionLimiterGainRed = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ExcursionLimiterGainRedStateDescriptor.Instance), "ExcursionLimiterGainRed");
            AddComponent(ExcursionLimiterGainRed);
            AcouEfficiency = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AcouEfficiencyStateDescriptor.Instance), "AcouEfficiency");
            AddComponent(AcouEfficiency);
            NominalImpedance = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(NominalImpedanceStateDescriptor.Instance), "NominalImpedance");
            AddComponent(NominalImpedance);
            RMSVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(RMSVoltageStateDescriptor.Instance), "RMSVoltage");
            AddComponent(RMSVoltage);
        }

        #region Public Methods

        /// <summary>
        /// Renaming goes straight to the device as a SetNameCommand; no local state is updated
        /// here.
        /// </summary>
        public override void NameInvokeCommand(string value)
        {
            InvokeCommand(new SetNameCommand(value));
        }

        public override void LockingInvokeCommand(DalroVio.Entities.Components.LockingType value)
        {
        }

        #endregion

        #region ICommandExecutor

        public override void BlockOnInvokeCommandRequired(Command c)
        {
            // Before any preset-modifying command is forwarded, the device is first told the
            // preset is modified, and the local flag is set so later commands skip this step. For
            // example, two gain edits in a row send flag plus edit, then the edit alone.
            if ((!PresetModified.RemoteState) && (c is IModifyPresetCommand))
            {
                InvokeCommand(new SetPresetModifiedCommand(true));
                PresetModified.UpdateRemoteState(true);
            }

            base.BlockOnInvokeCommandRequired(c);
        }

        public override void BlockOnInvokeCommandSynchronousRequired(Command c, out Operation o,
                                                                     int timeout = 10000)
        {
            // Same rule as the asynchronous path; the flag is sent through InvokeCommand, while
            // only the command itself waits up to the timeout, 10000 by default.
            if ((!PresetModified.RemoteState) && (c is IModifyPresetCommand))
            {
                InvokeCommand(new SetPresetModifiedCommand(true));
                PresetModified.UpdateRemoteState(true);
            }

            base.BlockOnInvokeCommandSynchronousRequired(c, out o, timeout);
        }

        #endregion

        #region IUpdatable Methods

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Default)
        {
            // Drops the name and the lock password, keyed by the component name in lower case, so
            // a snapshot never carries them.
            BaseStatus status = base.GetStatus(operation);

            status.Registry.Remove("name");
            status.Registry.Remove(LockPassword.Name.ToLower());

            return status;
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> stateDetails;

            // A registered key is answered only from the static register, even if the stored entry
            // is not IStateDetails<T>. In that case the cast yields null instead of falling back
            // to the base lookup, e.g. Password requested as int.
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                stateDetails = m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                stateDetails = base.GetStateDetailsInternal<T>(objectId);
            }

            return stateDetails;
        }

        public BaseStatusData CheckBaseStatusData(BaseStatus status)
        {
            // Uses the same lower-case key that GetStatus removes. Example: if the local password
            // is "abc", a status holding "abc" gives None. A status without the key, such as one
            // from GetStatus above, compares against the empty default and gives Blocking. If no
            // local password is set, the result is always None.
            string key = LockPassword.Name.ToLower();
            string lockPswInPreset = "";
            if (status.Registry.ContainsKey(key))
                lockPswInPreset = status.Registry[key].ToString();
            if (string.IsNullOrEmpty(LockPassword.EditableState) || LockPassword.EditableState.Equals(lockPswInPreset))
                return BaseStatusData.None;
            else
                return BaseStatusData.Blocking;
        }

        private void onLockPasswordUpdateRequired(string value)
        {
            // Sends the new lock password to the device as a SetLockPassword command.
            InvokeCommand(new SetLockPassword(value));
        }

        private void onDisableDpcWarningsRaised(bool val)
        {
            // Forwards the flag unchanged to the device as a SetDisableDpcWarningsCommand.
            InvokeCommand(new SetDisableDpcWarningsCommand(val));
        }
        #endregion
    }
}
