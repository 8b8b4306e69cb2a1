/*
 * Holds one channel's tone-over-GPIO settings as thirteen editable components and ten read-only
 * readouts, and turns edits into UI and DSP set commands on the channel's module. Each editable
 * component carries a lambda that rebuilds its UI command from the current values of its sibling
 * components and sends one or more DSP threshold, filter or generator commands. Changes to a min
 * or max limit are sent only while the matching alarm enable is on, and switching an enable off
 * sends fixed wide limits instead. Load-current thresholds are derived by dividing the output
 * amplitude by the impedance limits. _Initialize must run first, readouts arrive through
 * _UpdateGpoParametersOperationHandler, and _GetRealignSubCommands replays the whole configuration
 * as a command sequence.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.Base.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.FastSerialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Adau.OttoCanali
{
    /// <summary>
    /// A component container whose parent is Channel; the internal constructor leaves every
    /// component property null until _Initialize builds them, so no member that touches a component
    /// may run before that call.
    /// </summary>
    public sealed class GpoController : ComponentContainer
    {
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(200);

        private const bool RESET_DEADLINE = false;

        #region Remoteable Properties

        /// <summary>
        /// Gets the editable state of the TOnE input detection alarm enable.
        /// NOTE: Value true means that alarm is enabled.
        /// </summary>
        public RemoteableComponent.WithCommand<Boolean> ToneInputAlarmEnable { get; private set; }

        /// <summary>
        /// Gets the editable state of the frequency of the TonE over GPI.
        /// </summary>
        public RemoteableComponent.WithCommand<Double> ToneInputFrequency { get; private set; }

        /// <summary>
        /// Gets the editable state of the minimum value of the TonE over GPI amplitude.
        /// </summary>
        public RemoteableComponent.WithCommand<Double> ToneInputAmplitudeMinimum { get; private set; }

        /// <summary>
        /// Gets the editable state of the maximum value of the TonE over GPI amplitude.
        /// </summary>
        public RemoteableComponent.WithCommand<Double> ToneInputAmplitudeMaximum { get; private set; }

        /// <summary>
        /// Gets the editable state of the GPO tone generator enable.
        /// NOTE: Value true means that the generator is enabled.
        /// </summary>
        public RemoteableComponent.WithCommand<Boolean> ToneOutputEnable { get; private set; }

        /// <summary>
        /// Gets the editable state of the TonE over GPO amplitude.
        /// </summary>
        public RemoteableComponent.WithCommand<Double> ToneOutputAmplitude { get; private set; }

        /// <summary>
        /// Gets the editable state of the TonE over GPO frequency.
        /// </summary>
        public RemoteableComponent.WithCommand<Double> ToneOutputFrequency { get; private set; }

        /// <summary>
        /// Gets the editable state of the TonE over GPO amplitude detection alarm enable.
        /// NOTE: Value true means that alarm is enabled.
        /// </summary>
        public RemoteableComponent.WithCommand<Boolean> ToneOutputAlarmEnable { get; private set; }

        /// <summary>
        /// Gets the editable state of the minimum value of the TonE over GPO amplitude threshold.
        /// </summary>
        public RemoteableComponent.WithCommand<Double> ToneOutputAmplitudeMinimum { get; private set; }

        /// <summary>
        /// Gets the editable state of the maximum value of the TonE over GPO amplitude threshold.
        /// </summary>
        public RemoteableComponent.WithCommand<Double> ToneOutputAmplitudeMaximum { get; private set; }

        /// <summary>
        /// Gets the editable state of the load impedance alarm enable.
        /// NOTE: Value true means that alarm is enabled.
        /// </summary>
        public RemoteableComponent.WithCommand<Boolean> LoadImpedanceAlarmEnable { get; private set; }

        /// <summary>
        /// Gets the editable state of the minimum limit of the load impedence threshold
        /// </summary>
        public RemoteableComponent.WithCommand<Double> LoadImpedenceMinimum { get; private set; }

        /// <summary>
        /// Gets the editable state of the maximum limit of the load impedence threshold
        /// </summary>
        public RemoteableComponent.WithCommand<Double> LoadImpedenceMaximum { get; private set; }

        #endregion Remoteable Properties

        ///<summary>Gets a reference to the parent channel.</summary>
        public AdauBasedChannel Channel { get; private set; }

        /// <summary>
        /// Set by the Vin alarm readback: true when the DSP returns zero, false for any other
        /// value.
        /// </summary>
        public RemoteComponent<Boolean> ToneInVoltageAlarm { get; private set; }

        /// <summary>
        /// Set by the Vout alarm readback, with zero mapped to true.
        /// </summary>
        public RemoteComponent<Boolean> ToneOutVoltageAlarm { get; private set; }

        /// <summary>
        /// Set together with LoadImpedanceAlarm from the same Iout alarm readback, so the two
        /// always hold the same value after that update.
        /// </summary>
        public RemoteComponent<Boolean> ToneOutCurrentAlarm { get; private set; }

        /// <summary>
        /// Set by the ADC clip alarm readback, with zero mapped to true.
        /// </summary>
        public RemoteComponent<Boolean> ClipAdcAlarm { get; private set; }

        /// <summary>
        /// Set by the transformer readback, with zero mapped to true like the alarms.
        /// </summary>
        public RemoteComponent<Boolean> TransformerPresence { get; private set; }

        /// <summary>
        /// Mirrors ToneOutCurrentAlarm; there is no separate readback for it.
        /// </summary>
        public RemoteComponent<Boolean> LoadImpedanceAlarm { get; private set; }

        /// <summary>
        /// Vin measurement readback divided by a fixed scale constant in the update handler.
        /// </summary>
        public RemoteComponent<Double> ToneInVoltage { get; private set; }

        /// <summary>
        /// Vout measurement readback divided by a fixed scale constant; also the numerator of
        /// LoadImpedance.
        /// </summary>
        public RemoteComponent<Double> ToneOutVoltage { get; private set; }

        /// <summary>
        /// Iout measurement readback divided by a fixed scale constant; also the denominator of
        /// LoadImpedance.
        /// </summary>
        public RemoteComponent<Double> ToneOutCurrent { get; private set; }

        /// <summary>
        /// Not read from the device but computed as ToneOutVoltage.RemoteState /
        /// ToneOutCurrent.RemoteState each time a current readback arrives.
        /// </summary>
        public RemoteComponent<Double> LoadImpedance { get; private set; }

        /// <summary>
        /// Class constructor.
        /// </summary>
        internal GpoController()
        {
        }

        #region IEntityExtendedStatus Members

        /// <summary>
        /// Captures the thirteen editable values under fixed keys; the readouts are not saved,
        /// since they come back from the device. The operation argument is not consulted.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.REALIGN)
        {
            BaseStatus ret = new BaseStatus();

            // The container's full name identifies which controller this status belongs to when it
            // is later passed to SetStatus.
            ret.Id = StatusHelper.GetContainerFullName(this);

            // These key strings must match exactly the ones read in the non-binary branch of
            // SetStatus, including the "Impedence" spelling of the last two.
            ret.Registry["ToneInputAlarmEnable"] = ToneInputAlarmEnable.EditableState;

            ret.Registry["ToneInputFrequency"] = ToneInputFrequency.EditableState;

            ret.Registry["ToneInputAmplitudeMinimum"] = ToneInputAmplitudeMinimum.EditableState;

            ret.Registry["ToneInputAmplitudeMaximum"] = ToneInputAmplitudeMaximum.EditableState;

            ret.Registry["ToneOutputEnable"] = ToneOutputEnable.EditableState;

            ret.Registry["ToneOutputAmplitude"] = ToneOutputAmplitude.EditableState;

            ret.Registry["ToneOutputFrequency"] = ToneOutputFrequency.EditableState;

            ret.Registry["ToneOutputAlarmEnable"] = ToneOutputAlarmEnable.EditableState;

            ret.Registry["ToneOutputAmplitudeMinimum"] = ToneOutputAmplitudeMinimum.EditableState;

            ret.Registry["ToneOutputAmplitudeMaximum"] = ToneOutputAmplitudeMaximum.EditableState;

            ret.Registry["LoadImpedanceAlarmEnable"] = LoadImpedanceAlarmEnable.EditableState;

            ret.Registry["LoadImpedenceMinimum"] = LoadImpedenceMinimum.EditableState;

            ret.Registry["LoadImpedenceMaximum"] = LoadImpedenceMaximum.EditableState;

            return ret;
        }

        /// <summary>
        /// Restores the thirteen editable values either from a packed byte array under the "data"
        /// key or from the per-name keys GetStatus writes. The operation argument is not consulted.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.REALIGN)
        {
            Object data;
            // A "data" entry takes precedence: when present, the named keys are ignored entirely,
            // even if they are also in the registry.
            if (status.Registry.TryGetValue("data", out data))
            {
                // A "data" entry that is not a byte array leaves every value unchanged rather than
                // falling back to the named keys.
                if (!(data is Byte[] d))
                    return;

                using (SerializationReader sr = new SerializationReader(d))
                {
                    // Only a version of zero or below is read; a higher version returns without
                    // changing anything, so a newer layout is never misread with this field order.
                    int version = sr.ReadInt32();
                    if (version > 0)
                        return;

                    // Fields are read strictly in this order with no tags, so the writer must emit
                    // the same sequence of one Boolean or Double per component; any reordering
                    // shifts every later value.
                    ToneInputAlarmEnable.EditableState = sr.ReadBoolean();

                    ToneInputFrequency.EditableState = sr.ReadDouble();

                    ToneInputAmplitudeMinimum.EditableState = sr.ReadDouble();

                    ToneInputAmplitudeMaximum.EditableState = sr.ReadDouble();

                    ToneOutputEnable.EditableState = sr.ReadBoolean();

                    ToneOutputAmplitude.EditableState = sr.ReadDouble();

                    ToneOutputFrequency.EditableState = sr.ReadDouble();

                    ToneOutputAlarmEnable.EditableState = sr.ReadBoolean();

                    ToneOutputAmplitudeMinimum.EditableState = sr.ReadDouble();

                    ToneOutputAmplitudeMaximum.EditableState = sr.ReadDouble();

                    LoadImpedanceAlarmEnable.EditableState = sr.ReadBoolean();

                    LoadImpedenceMinimum.EditableState = sr.ReadDouble();

                    LoadImpedenceMaximum.EditableState = sr.ReadDouble();
                }
            }
            else
            {
                // Each key must be present and hold a boxed bool or double of exactly that type,
                // because these are unboxing casts that do not convert; a boxed int or float here
                // throws.
                ToneInputAlarmEnable.EditableState = (bool)status.Registry["ToneInputAlarmEnable"];

                ToneInputFrequency.EditableState = (double)status.Registry["ToneInputFrequency"];

                ToneInputAmplitudeMinimum.EditableState = (double)status.Registry["ToneInputAmplitudeMinimum"];

                ToneInputAmplitudeMaximum.EditableState = (double)status.Registry["ToneInputAmplitudeMaximum"];

                ToneOutputEnable.EditableState = (bool)status.Registry["ToneOutputEnable"];

                ToneOutputAmplitude.EditableState = (double)status.Registry["ToneOutputAmplitude"];

                ToneOutputFrequency.EditableState = (double)status.Registry["ToneOutputFrequency"];

                ToneOutputAlarmEnable.EditableState = (bool)status.Registry["ToneOutputAlarmEnable"];

                ToneOutputAmplitudeMinimum.EditableState = (double)status.Registry["ToneOutputAmplitudeMinimum"];

                ToneOutputAmplitudeMaximum.EditableState = (double)status.Registry["ToneOutputAmplitudeMaximum"];

                LoadImpedanceAlarmEnable.EditableState = (bool)status.Registry["LoadImpedanceAlarmEnable"];

                LoadImpedenceMinimum.EditableState = (double)status.Registry["LoadImpedenceMinimum"];

                LoadImpedenceMaximum.EditableState = (double)status.Registry["LoadImpedenceMaximum"];
            }
        }

        #endregion IEntityExtendedStatus Members

        /// <summary>
        /// Initializes this instance adding that to the passed parent instance.
        /// </summary>
        /// <param name="parent">The parent channel instance.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the specified parent is null.</exception>
        internal void _Initialize(AdauBasedChannel parent)
        {
            // Rejecting null up front matters because InitializeComponents dereferences
            // Channel.Module.Device.Model immediately.
            if (parent is null)
                throw new ArgumentNullException(nameof(parent));

            // Channel must be assigned before InitializeComponents, which reads the model and
            // module through it and captures it in every command lambda.
            Channel = parent;
            InitializeComponents();
            // The parent gets its reference only after every component exists, so code reaching
            // the controller through the channel never sees null components.
            Channel.GpoController = this;
        }

        private OttoCanaliAmp GetAmplifier()
        {
            return this.ParentOrDefault<OttoCanaliAmp>();
        }

        /// <summary>
        /// Initializes all the components within this instance.
        /// </summary>
        private void InitializeComponents()
        {
            // Every component's state details come from the device model; the explicit cast throws
            // InvalidCastException if that model does not implement IComponentAwareEntityModel.
            IComponentAwareEntityModel componentAwareEntityModel = (IComponentAwareEntityModel)Channel.Module.Device.Model;
            // The enable lambda always sends both DSP thresholds: with the alarm on they are the
            // stored min and max, with it off they fall to 0.0 and 10.0 so the detector's window
            // is wide open.
            ToneInputAlarmEnable = new RemoteableComponent.WithCommand<Boolean>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(ToneInputAlarmEnableStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                // The DSP channel identifier is one-based: Channel.Index 0 becomes identifier 1,
                // index 1 becomes 2.
                ChannelIdentifier chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                // Without a module nothing is sent; the edited value stays in the component and
                // can still go out later through _GetRealignSubCommands.
                if (module is not null)
                {
                    var lo = value ? ToneInputAmplitudeMinimum.EditableState : 0.0;  // lower value
                    var hi = value ? ToneInputAmplitudeMaximum.EditableState : 10.0; // higher value
                    // The UI command uses the incoming value for the enable flag but the stored
                    // min and max, not lo and hi, so the UI keeps the user's limits while the DSP
                    // gets the opened-up window.
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectVinThUiParameters((UInt32)module.Index, chId, value, ToneInputFrequency.EditableState, ToneInputAmplitudeMinimum.EditableState, ToneInputAmplitudeMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioInputVoltageThreshold, Channel.Index, -1, false)),
                        new SetPtDetectVinThDspParameters((UInt32)module.Index, chId, ThresholdType.Low, lo, module.DefinitionTableInfo), false);
                    // A null first argument sends only the DSP high threshold; the UI area was
                    // already written by the previous call.
                    module.InvokeUiDspSetCommands(null,
                        new SetPtDetectVinThDspParameters((UInt32)module.Index, chId, ThresholdType.High, hi, module.DefinitionTableInfo), false);
                }
            });

            // The input frequency is always sent, whatever the alarm enable: it updates the UI
            // area and retunes the Vin detection filter to the same value.
            ToneInputFrequency = new RemoteableComponent.WithCommand<Double>(this, componentAwareEntityModel.GetStateDetails<NumericalChangeableStateDetails>(ToneInputFrequencyStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                ChannelIdentifier chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null)
                {
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectVinThUiParameters((UInt32)module.Index, chId, ToneInputAlarmEnable.EditableState, value, ToneInputAmplitudeMinimum.EditableState, ToneInputAmplitudeMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioInputVoltageThreshold, Channel.Index, -1, false)),
                        new SetPtDetectVinFilterDspParameters((uint)module.Index, (ChannelIdentifier)(byte)(Channel.Index + 1), value, module.DefinitionTableInfo), false);
                }
            });

            // The low Vin threshold goes out only while the input alarm is enabled; with it off
            // the edit is held and reaches the DSP when ToneInputAlarmEnable is switched on, since
            // that lambda reads this component's value.
            ToneInputAmplitudeMinimum = new RemoteableComponent.WithCommand<double>(this, componentAwareEntityModel.GetStateDetails<NumericalChangeableStateDetails>(ToneInputAmplitudeMinimumStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                var chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null && ToneInputAlarmEnable.EditableState)
                {
                    // Only the low threshold is sent, carrying the new value directly instead of
                    // re-reading the component.
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectVinThUiParameters((uint)module.Index, chId, ToneInputAlarmEnable.EditableState, ToneInputFrequency.EditableState, value, ToneInputAmplitudeMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioInputVoltageThreshold, Channel.Index, -1, false)),
                        new SetPtDetectVinThDspParameters((uint)module.Index, chId, ThresholdType.Low, value, module.DefinitionTableInfo), false);
                }
            });

            // Same gating as the minimum: with the input alarm off the maximum is only stored, and
            // the DSP keeps the 10.0 high threshold set by the disable.
            ToneInputAmplitudeMaximum = new RemoteableComponent.WithCommand<double>(this, componentAwareEntityModel.GetStateDetails<NumericalChangeableStateDetails>(ToneInputAmplitudeMaximumStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                var chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null && ToneInputAlarmEnable.EditableState)
                {
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectVinThUiParameters((uint)module.Index, chId, ToneInputAlarmEnable.EditableState, ToneInputFrequency.EditableState, ToneInputAmplitudeMinimum.EditableState, value, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioInputVoltageThreshold, Channel.Index, -1, false)),
                        new SetPtDetectVinThDspParameters((uint)module.Index, chId, ThresholdType.High, value, module.DefinitionTableInfo), false);
                }
            });

            // The tone generator UI command carries no channel identifier, unlike the threshold
            // commands, and the DSP enable is addressed by module index only.
            ToneOutputEnable = new RemoteableComponent.WithCommand<Boolean>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(ToneOutputEnableStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                if (module is not null)
                {
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectTgUiParameters((UInt32)module.Index, value, ToneOutputFrequency.EditableState, ToneOutputAmplitude.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioToneGenerator, Channel.Index, -1, false)),
                        new SetPtDetectTgEnableDspParameters((UInt32)Channel.Module.Index, value, module.DefinitionTableInfo), false);
                }
            });

            // The amplitude updates the generator UI area and DSP gain, then also feeds the
            // load-current thresholds, which are amplitude divided by impedance.
            ToneOutputAmplitude = new RemoteableComponent.WithCommand<Double>(this, componentAwareEntityModel.GetStateDetails<NumericalChangeableStateDetails>(ToneOutputAmplitudeStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                if (module is not null)
                {
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectTgUiParameters((UInt32)module.Index, ToneOutputEnable.EditableState, ToneOutputFrequency.EditableState, value, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioToneGenerator, Channel.Index, -1, false)),
                        new SetPtDetectTgGainDspParameters((UInt32)module.Index, value, module.DefinitionTableInfo), false);
                    // The load current thresholds depend on the amplitude, so they follow it while
                    // the load impedance alarm is enabled.
                    if (LoadImpedanceAlarmEnable.EditableState)
                    {
                        // Worked example: amplitude 10 with impedance limits 5 and 50 gives a high
                        // current threshold of 10 / 5 = 2 and a low one of 10 / 50 = 0.2, so the
                        // minimum impedance sets the high limit. A limit of 0.0 makes the double
                        // division yield infinity rather than throw.
                        var chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                        module.InvokeUiDspSetCommands(null,
                            new SetPtDetectIoutThDspParameters((uint)module.Index, chId, ThresholdType.High, value / LoadImpedenceMinimum.EditableState, module.DefinitionTableInfo), false);
                        module.InvokeUiDspSetCommands(null,
                            new SetPtDetectIoutThDspParameters((uint)module.Index, chId, ThresholdType.Low, value / LoadImpedenceMaximum.EditableState, module.DefinitionTableInfo), false);
                    }
                }
            });

            // One output frequency drives three DSP settings: the generator frequency and the
            // detection filters for output voltage and output current, all tuned to the same
            // value.
            ToneOutputFrequency = new RemoteableComponent.WithCommand<Double>(this, componentAwareEntityModel.GetStateDetails<NumericalChangeableStateDetails>(ToneOutputFrequencyStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                ChannelIdentifier chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null)
                {
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectTgUiParameters((UInt32)module.Index, ToneOutputEnable.EditableState, value, ToneOutputAmplitude.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioToneGenerator, Channel.Index, -1, false)),
                        new SetPtDetectTgFreqDspParameters((UInt32)module.Index, value, module.DefinitionTableInfo), false);
                    module.InvokeUiDspSetCommands(null,
                        new SetPtDetectVoutFilterDspParameters((UInt32)module.Index, chId, value, module.DefinitionTableInfo), false); //there is no UI control
                    // The current detection filter is also DSP-only and shares the generator
                    // frequency, keeping the Iout measurement aligned with the generated tone.
                    module.InvokeUiDspSetCommands(null,
                        new SetPtDetectIoutFilterDspParameters((UInt32)module.Index, chId, value, module.DefinitionTableInfo), false);
                }
            });

            // Mirrors the input alarm enable, but with a disabled high limit of 50.0 instead of
            // 10.0; the UI command again gets the stored min and max rather than lo and hi.
            ToneOutputAlarmEnable = new RemoteableComponent.WithCommand<Boolean>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(ToneOutputAlarmEnableStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                ChannelIdentifier chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null)
                {
                    var lo = value ? ToneOutputAmplitudeMinimum.EditableState : 0.0;  // lower value
                    var hi = value ? ToneOutputAmplitudeMaximum.EditableState : 50.0; // higher value
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectVoutThUiParameters((UInt32)module.Index, chId, value, ToneOutputAmplitudeMinimum.EditableState, ToneOutputAmplitudeMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioOutputVoltageThreshold, Channel.Index, -1, false)),
                        new SetPtDetectVoutThDspParameters((UInt32)module.Index, chId, ThresholdType.Low, lo, module.DefinitionTableInfo), false);
                    module.InvokeUiDspSetCommands(null,
                        new SetPtDetectVoutThDspParameters((UInt32)module.Index, chId, ThresholdType.High, hi, module.DefinitionTableInfo), false);
                }
            });

            // The low Vout threshold is sent only while the output alarm is on; otherwise it waits
            // for ToneOutputAlarmEnable to be switched on.
            ToneOutputAmplitudeMinimum = new RemoteableComponent.WithCommand<double>(this, componentAwareEntityModel.GetStateDetails<NumericalChangeableStateDetails>(ToneOutputAmplitudeMinimumStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                var chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null && ToneOutputAlarmEnable.EditableState)
                {
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectVoutThUiParameters((uint)module.Index, chId, ToneOutputAlarmEnable.EditableState, value, ToneOutputAmplitudeMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioOutputVoltageThreshold, Channel.Index, -1, false)),
                        new SetPtDetectVoutThDspParameters((uint)module.Index, chId, ThresholdType.Low, value, module.DefinitionTableInfo), false);
                }
            });

            // The high Vout threshold is sent only while the output alarm is on, replacing the
            // 50.0 set when the alarm was disabled.
            ToneOutputAmplitudeMaximum = new RemoteableComponent.WithCommand<double>(this, componentAwareEntityModel.GetStateDetails<NumericalChangeableStateDetails>(ToneOutputAmplitudeMaximumStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                var chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null && ToneOutputAlarmEnable.EditableState)
                {
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectVoutThUiParameters((uint)module.Index, chId, ToneOutputAlarmEnable.EditableState, ToneOutputAmplitudeMinimum.EditableState, value, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioOutputVoltageThreshold, Channel.Index, -1, false)),
                        new SetPtDetectVoutThDspParameters((uint)module.Index, chId, ThresholdType.High, value, module.DefinitionTableInfo), false);
                }
            });

            // Current thresholds are amplitude over impedance, so the high current limit comes
            // from the minimum impedance and the low from the maximum; the variable named lo holds
            // the high-threshold value here and hi the low one.
            LoadImpedanceAlarmEnable = new RemoteableComponent.WithCommand<Boolean>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(LoadImpedanceAlarmEnableStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                var chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null)
                {
                    // Worked example with the alarm on: amplitude 10, minimum 4, maximum 20 give
                    // High = 10 / 4 = 2.5 and Low = 10 / 20 = 0.5. With it off, High becomes 20.0
                    // and Low 0.0.
                    var hi = value ? ToneOutputAmplitude.EditableState / LoadImpedenceMaximum.EditableState : 0.0;
                    var lo = value ? ToneOutputAmplitude.EditableState / LoadImpedenceMinimum.EditableState : 20.0;
                    // The UI command stores the impedance limits themselves, not the derived
                    // current values, so the UI and DSP hold different units for the same setting.
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectLoutThUiParameters((uint)module.Index, chId, value, LoadImpedenceMinimum.EditableState, LoadImpedenceMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioLoadThreshold, Channel.Index, -1, false)),
                        new SetPtDetectIoutThDspParameters((uint)module.Index, chId, ThresholdType.High, lo, module.DefinitionTableInfo), false);
                    module.InvokeUiDspSetCommands(null,
                        new SetPtDetectIoutThDspParameters((uint)module.Index, chId, ThresholdType.Low, hi, module.DefinitionTableInfo), false);
                }
            });

            // Changing the minimum impedance only moves the high current threshold, recomputed
            // from the current amplitude; example: amplitude 10, new minimum 4 gives 2.5. Nothing
            // is sent while the load alarm is off.
            LoadImpedenceMinimum = new RemoteableComponent.WithCommand<double>(this, componentAwareEntityModel.GetStateDetails<NumericalChangeableStateDetails>(LoadMinimumImpedanceStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                var chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null && LoadImpedanceAlarmEnable.EditableState)
                {
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectLoutThUiParameters((uint)module.Index, chId, LoadImpedanceAlarmEnable.EditableState, value, LoadImpedenceMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioLoadThreshold, Channel.Index, -1, false)),
                        new SetPtDetectIoutThDspParameters((uint)module.Index, chId, ThresholdType.High, ToneOutputAmplitude.EditableState / value, module.DefinitionTableInfo), false);
                }
            });

            // Changing the maximum impedance only moves the low current threshold; example:
            // amplitude 10, new maximum 20 gives 0.5. Nothing is sent while the load alarm is off.
            LoadImpedenceMaximum = new RemoteableComponent.WithCommand<double>(this, componentAwareEntityModel.GetStateDetails<NumericalChangeableStateDetails>(LoadMaximumImpedanceStateDescriptor.Instance), (value) =>
            {
                AdauBasedModule module = Channel.Module;
                var chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
                if (module is not null && LoadImpedanceAlarmEnable.EditableState)
                {
                    module.InvokeUiDspSetCommands(
                        new SetPtDetectLoutThUiParameters((uint)module.Index, chId, LoadImpedanceAlarmEnable.EditableState, LoadImpedenceMinimum.EditableState, value, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioLoadThreshold, Channel.Index, -1, false)),
                        new SetPtDetectIoutThDspParameters((uint)module.Index, chId, ThresholdType.Low, ToneOutputAmplitude.EditableState / value, module.DefinitionTableInfo), false);
                }
            });

            // The ten readouts get a null command, so they have no lambda sending anything and
            // only change through UpdateRemoteState from the handlers below.
            ToneInVoltageAlarm = new RemoteComponent<bool>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(ToneInputVoltageAlarmStateDescriptor.Instance), null);
            ToneOutVoltageAlarm = new RemoteComponent<bool>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(ToneOutputVoltageAlarmStateDescriptor.Instance), null);
            ToneOutCurrentAlarm = new RemoteComponent<bool>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(ToneOutputCurrentAlarmStateDescriptor.Instance), null);
            LoadImpedanceAlarm = new RemoteComponent<bool>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(LoadImpedanceAlarmStateDescriptor.Instance), null);
            ToneInVoltage = new RemoteComponent<double>(this, componentAwareEntityModel.GetStateDetails<NumericalStateDetails>(ToneInputVoltageStateDescriptor.Instance), null);
            ToneOutVoltage = new RemoteComponent<double>(this, componentAwareEntityModel.GetStateDetails<NumericalStateDetails>(ToneOutputVoltageStateDescriptor.Instance), null);
            ToneOutCurrent = new RemoteComponent<double>(this, componentAwareEntityModel.GetStateDetails<NumericalStateDetails>(ToneOutputCurrentStateDescriptor.Instance), null);
            LoadImpedance = new RemoteComponent<double>(this, componentAwareEntityModel.GetStateDetails<NumericalStateDetails>(DetectedLoadImpedanceStateDescriptor.Instance), null);
            ClipAdcAlarm = new RemoteComponent<bool>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(ClipAdcAlarmStateDescriptor.Instance), null);
            TransformerPresence = new RemoteComponent<bool>(this, componentAwareEntityModel.GetStateDetails<BooleanStateDetails>(TransformerPresenceStateDescriptor.Instance), null);

            // Each editable component is registered with IsNotInitializing as its condition, so
            // whether edits lead to synchronization depends on the device not being in its
            // initializing phase at the time of the change.
            ToneInputAlarmEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneInputFrequency.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneInputAmplitudeMinimum.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneInputAmplitudeMaximum.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneOutputEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneOutputAmplitude.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneOutputFrequency.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneOutputAlarmEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneOutputAmplitudeMinimum.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneOutputAmplitudeMaximum.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            LoadImpedanceAlarmEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            LoadImpedenceMinimum.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            LoadImpedenceMaximum.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        /// <summary>
        /// Determines whether the underlying device is currently initializing.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if it is not initializing; otherwise, <c>false</c>.
        /// </returns>
        private bool IsNotInitializing()
        {
            // Reads through Channel on every call, so it only works once _Initialize has set
            // Channel and the module and device are reachable.
            return !Channel.Module.Device.IsInitializing;
        }

        /// <summary>
        /// Called by the underlying module when a link down event occurs.
        /// </summary>
        internal void _LinkDown()
        {
            // On link loss every one of the 23 components, editable and readout alike, has its
            // remote state invalidated so no value from before the drop is taken as current device
            // state.
            ToneInputAlarmEnable.InvalidateRemoteState();
            ToneInputFrequency.InvalidateRemoteState();
            ToneInputAmplitudeMinimum.InvalidateRemoteState();
            ToneInputAmplitudeMaximum.InvalidateRemoteState();
            ToneOutputEnable.InvalidateRemoteState();
            ToneOutputAmplitude.InvalidateRemoteState();
            ToneOutputFrequency.InvalidateRemoteState();
            ToneOutputAlarmEnable.InvalidateRemoteState();
            ToneOutputAmplitudeMinimum.InvalidateRemoteState();
            ToneOutputAmplitudeMaximum.InvalidateRemoteState();
            LoadImpedanceAlarmEnable.InvalidateRemoteState();
            LoadImpedenceMinimum.InvalidateRemoteState();
            LoadImpedenceMaximum.InvalidateRemoteState(); 
            ToneInVoltageAlarm.InvalidateRemoteState();
            ToneOutVoltageAlarm.InvalidateRemoteState();
            ToneOutCurrentAlarm.InvalidateRemoteState();
            LoadImpedanceAlarm.InvalidateRemoteState();
            ToneInVoltage.InvalidateRemoteState();
            ToneOutVoltage.InvalidateRemoteState();
            ToneOutCurrent.InvalidateRemoteState();
            LoadImpedance.InvalidateRemoteState();
            ClipAdcAlarm.InvalidateRemoteState();
            TransformerPresence.InvalidateRemoteState();
        }

        internal void _RealignRemoteStateFromEditableState()
        {
            // Copies each editable value into its remote state without sending anything, treating
            // the local configuration as what the device now holds; the ten readouts are left as
            // they are.
            ToneInputAlarmEnable.UpdateRemoteState(ToneInputAlarmEnable.EditableState);
            ToneInputFrequency.UpdateRemoteState(ToneInputFrequency.EditableState);
            ToneInputAmplitudeMinimum.UpdateRemoteState(ToneInputAmplitudeMinimum.EditableState);
            ToneInputAmplitudeMaximum.UpdateRemoteState(ToneInputAmplitudeMaximum.EditableState);
            ToneOutputEnable.UpdateRemoteState(ToneOutputEnable.EditableState);
            ToneOutputAmplitude.UpdateRemoteState(ToneOutputAmplitude.EditableState);
            ToneOutputFrequency.UpdateRemoteState(ToneOutputFrequency.EditableState);
            ToneOutputAlarmEnable.UpdateRemoteState(ToneOutputAlarmEnable.EditableState);
            ToneOutputAmplitudeMinimum.UpdateRemoteState(ToneOutputAmplitudeMinimum.EditableState);
            ToneOutputAmplitudeMaximum.UpdateRemoteState(ToneOutputAmplitudeMaximum.EditableState);
            LoadImpedanceAlarmEnable.UpdateRemoteState(LoadImpedanceAlarmEnable.EditableState);
            LoadImpedenceMinimum.UpdateRemoteState(LoadImpedenceMinimum.EditableState);
            LoadImpedenceMaximum.UpdateRemoteState(LoadImpedenceMaximum.EditableState);
        }

        /// <summary>
        /// Handles the updates events interpreting the commands the passed <see cref="UpdateGpioStatusOperation"/> represents.
        /// </summary>
        /// <param name="updateGpioStatus">The update gpio status.</param>
        /// <returns></returns>
        internal bool _UpdateGpoParametersOperationHandler(UpdateGpioStatusOperation updateGpioStatus)
        {
            // The result is true whether or not the operation is null or its command matches any
            // branch, so callers cannot use it to tell handled from ignored updates.
            if (updateGpioStatus is not null)
            {
                // Dispatch is by the command type that produced the readback; an unlisted command
                // type falls through with no state change.
                if (updateGpioStatus.Command is GetPtDetectVoutMeasureDspParameters)
                {
                    // The raw readback is scaled by division by a fixed constant; a readback equal
                    // to the constant yields 1.0.
                    ToneOutVoltage.UpdateRemoteState(updateGpioStatus.ReadBack / 70270.27027027027);
                }
                else if (updateGpioStatus.Command is GetPtDetectIoutMeasureDspParameters)
                {
                    // LoadImpedance is computed from the latest stored voltage, so it is only
                    // consistent if the Vout readback arrived before this Iout one. A current of
                    // zero gives infinity, or NaN when the voltage is also zero, from the double
                    // division.
                    ToneOutCurrent.UpdateRemoteState(updateGpioStatus.ReadBack / 157894.73684210528);
                    LoadImpedance.UpdateRemoteState(ToneOutVoltage.RemoteState / ToneOutCurrent.RemoteState);
                }
                else if (updateGpioStatus.Command is GetPtDetectVinMeasureDspParameters)
                {
                    // The Vin readback uses its own divisor, separate from the Vout and Iout scale
                    // constants.
                    ToneInVoltage.UpdateRemoteState(updateGpioStatus.ReadBack / 3850000.0);
                }
                else if (updateGpioStatus.Command is GetPtDetectVoutAlarmDspParameters)
                {
                    // Alarm readbacks are inverted: zero means the alarm is active and any nonzero
                    // value means it is clear.
                    ToneOutVoltageAlarm.UpdateRemoteState(updateGpioStatus.ReadBack == 0);
                }
                else if (updateGpioStatus.Command is GetPtDetectIoutAlarmDspParameters)
                {
                    // One Iout alarm readback sets both the current alarm and the load impedance
                    // alarm.
                    ToneOutCurrentAlarm.UpdateRemoteState(updateGpioStatus.ReadBack == 0);
                    LoadImpedanceAlarm.UpdateRemoteState(updateGpioStatus.ReadBack == 0);
                }
                else if (updateGpioStatus.Command is GetPtDetectVinAlarmDspParameters)
                {
                    ToneInVoltageAlarm.UpdateRemoteState(updateGpioStatus.ReadBack == 0);
                }
                else if (updateGpioStatus.Command is GetClipAdcAlarmDspParameters)
                {
                    ClipAdcAlarm.UpdateRemoteState(updateGpioStatus.ReadBack == 0);
                }
                else if (updateGpioStatus.Command is GetTfAlarmDspParameters)
                {
                    // The transformer flag follows the same zero-means-true mapping as the alarms.
                    TransformerPresence.UpdateRemoteState(updateGpioStatus.ReadBack == 0);
                }

                return true;
            }

            return true;
        }

        #region Base Implementation

        /// <summary>
        /// Gets the components.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IComponent> GetComponents()
        {
            // The yield order lists the thirteen editable components first and then the ten
            // readouts; the base container sees exactly these 23 components.
            yield return ToneInputAlarmEnable;
            yield return ToneInputFrequency;
            yield return ToneInputAmplitudeMinimum;
            yield return ToneInputAmplitudeMaximum;
            yield return ToneOutputEnable;
            yield return ToneOutputAmplitude;
            yield return ToneOutputFrequency;
            yield return ToneOutputAlarmEnable;
            yield return ToneOutputAmplitudeMinimum;
            yield return ToneOutputAmplitudeMaximum;
            yield return LoadImpedanceAlarmEnable;
            yield return LoadImpedenceMinimum;
            yield return LoadImpedenceMaximum;
            yield return ToneInVoltageAlarm;
            yield return ToneOutVoltageAlarm;
            yield return ToneOutCurrentAlarm;
            yield return LoadImpedanceAlarm;
            yield return ToneInVoltage;
            yield return ToneOutVoltage;
            yield return ToneOutCurrent;
            yield return LoadImpedance;
            yield return ClipAdcAlarm;
            yield return TransformerPresence;
        }

        /// <summary>
        /// Channel is the parent container, linking this controller into the channel's component
        /// tree.
        /// </summary>
        protected override IComponentContainer GetParent()
        {
            return Channel;
        }

        /// <summary>
        /// Gets the container name.
        /// </summary>
        /// <returns></returns>
        protected override string GetContainerName()
        {
            // This name is part of the full name GetStatus stores as the status Id.
            return "Gpo";
        }

        /// <summary>
        /// Gets the container description.
        /// </summary>
        /// <returns></returns>
        protected override string GetContainerDescription()
        {
            return "The general purpose outputs controller";
        }

        #endregion Base Implementation

        #region New Members

        /// <summary>
        /// Returns the GPO controller related to the same channel of that one.
        /// The controllers related to the same channel are also the ones related to the same channel on the twin channel.
        /// </summary>
        /// <returns>The GPO controller</returns>
        public GpoController GetRelatedGpoController()
        {
            // Controllers are paired by position in the amplifier's GpioControllers list: even
            // index 4 pairs with 5 and odd index 5 pairs with 4. On any other device type the
            // result is null.
            if (Channel.Module.Device is OttoCanaliAmp amp)
            {
                int index = amp.GpioControllers.IndexOf(this);
                int relatedIndex;
                if (index % 2 == 0)
                    relatedIndex = index + 1;
                else relatedIndex = index - 1;
                return amp.GpioControllers[relatedIndex];
            }
            else
                return null;
        }

        /// <summary>
        /// Applies parameters read from the device: when linked and not reconfiguring they become
        /// remote state without sending anything, otherwise they become editable state. The result
        /// is always true.
        /// </summary>
        public bool UpdateUiParameters(GpioChannelParameters gcp, GpioToneGeneratorParameters gtgp)
        {
            // Both conditions are required; while the module is reconfiguring the values are
            // treated as local edits even if the device is linked.
            if (Channel.Module.Device.IsLinked && !Channel.Module.ModuleIsReconfiguring) 
            {
                // The numeric values are written before the four enables in both branches.
                ToneInputFrequency.UpdateRemoteState((double)gcp.PtInputVoltage.Frequency);
                ToneInputAmplitudeMinimum.UpdateRemoteState((double)gcp.PtInputVoltage.Low);
                ToneInputAmplitudeMaximum.UpdateRemoteState((double)gcp.PtInputVoltage.High);
                ToneOutputAmplitude.UpdateRemoteState((double)gtgp.Amplitude);
                ToneOutputFrequency.UpdateRemoteState((double)gtgp.Frequency);
                ToneOutputAmplitudeMinimum.UpdateRemoteState((double)gcp.PtOutputVoltage.Low);
                ToneOutputAmplitudeMaximum.UpdateRemoteState((double)gcp.PtOutputVoltage.High);
                // The output-current parameter block supplies the impedance limits, matching the
                // UI commands, which also store impedance rather than current.
                LoadImpedenceMinimum.UpdateRemoteState((double)gcp.PtOutputCurrent.Low);
                LoadImpedenceMaximum.UpdateRemoteState((double)gcp.PtOutputCurrent.High);
                ToneInputAlarmEnable.UpdateRemoteState(gcp.PtInputVoltage.IsEnabled);
                ToneOutputEnable.UpdateRemoteState(gtgp.IsEnabled);
                ToneOutputAlarmEnable.UpdateRemoteState(gcp.PtOutputVoltage.IsEnabled);
                LoadImpedanceAlarmEnable.UpdateRemoteState(gcp.PtOutputCurrent.IsEnabled);
            }
            else
            {
                // Numeric values are assigned before the four enables, so when an enable's command
                // lambda reads thresholds, frequency and amplitude from the other components, they
                // already hold the values from this call.
                ToneInputFrequency.EditableState = (double)gcp.PtInputVoltage.Frequency;
                ToneInputAmplitudeMinimum.EditableState = (double)gcp.PtInputVoltage.Low;
                ToneInputAmplitudeMaximum.EditableState = (double)gcp.PtInputVoltage.High;
                ToneOutputAmplitude.EditableState = (double)gtgp.Amplitude;
                ToneOutputFrequency.EditableState = (double)gtgp.Frequency;
                ToneOutputAmplitudeMinimum.EditableState = (double)gcp.PtOutputVoltage.Low;
                ToneOutputAmplitudeMaximum.EditableState = (double)gcp.PtOutputVoltage.High;
                LoadImpedenceMinimum.EditableState = (double)gcp.PtOutputCurrent.Low;
                LoadImpedenceMaximum.EditableState = (double)gcp.PtOutputCurrent.High;
                ToneInputAlarmEnable.EditableState = gcp.PtInputVoltage.IsEnabled;
                ToneOutputEnable.EditableState = gtgp.IsEnabled;
                ToneOutputAlarmEnable.EditableState = gcp.PtOutputVoltage.IsEnabled;
                LoadImpedanceAlarmEnable.EditableState = gcp.PtOutputCurrent.IsEnabled;
            }

            return true;
        }

        /// <summary>
        /// Returns commands to realign this container with its module
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<DalroVio.Entities.Command> _GetRealignSubCommands()
        {
            // The iterator is lazy: module and every editable value are read when enumeration
            // reaches each step, not when the method is called.
            AdauBasedModule module = Channel.Module;
            var chId = (ChannelIdentifier)(Byte)(Channel.Index + 1);
            // The groups below follow the command lambdas in component order, but min and max
            // limits are not sent on their own; each threshold pair goes out through its enable's
            // on/off logic.
            var on = ToneInputAlarmEnable.EditableState;
            double lo;
            double hi;
            if (module is not null)
            {
                // Same values as the input enable lambda: stored limits when on, 0.0 and 10.0 when
                // off.
                lo = on ? ToneInputAmplitudeMinimum.EditableState : 0.0;  // lower value
                hi = on ? ToneInputAmplitudeMaximum.EditableState : 10.0; // higher value
                yield return new SetPtDetectVinThUiParameters((UInt32)module.Index, chId, on, ToneInputFrequency.EditableState, ToneInputAmplitudeMinimum.EditableState, ToneInputAmplitudeMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioInputVoltageThreshold, Channel.Index, -1, false));
                yield return new SetPtDetectVinThDspParameters((UInt32)module.Index, chId, ThresholdType.Low, lo, module.DefinitionTableInfo);
                yield return new SetPtDetectVinThDspParameters((UInt32)module.Index, chId, ThresholdType.High, hi, module.DefinitionTableInfo);

                // This second Vin UI command repeats the one above with the same values, then the
                // Vin filter is tuned to the input frequency.
                var inputFrequency = ToneInputFrequency.EditableState;
                yield return new SetPtDetectVinThUiParameters((UInt32)module.Index, chId, ToneInputAlarmEnable.EditableState, inputFrequency, ToneInputAmplitudeMinimum.EditableState, ToneInputAmplitudeMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioInputVoltageThreshold, Channel.Index, -1, false));
                yield return new SetPtDetectVinFilterDspParameters((UInt32)module.Index, (ChannelIdentifier)(byte)(Channel.Index + 1), inputFrequency, module.DefinitionTableInfo);
            }

            // The tone generator enable goes out before the gain and frequency, each preceded by a
            // full generator UI command.
            var tgOn = ToneOutputEnable.EditableState;
            yield return new SetPtDetectTgUiParameters((UInt32)module.Index, tgOn, ToneOutputFrequency.EditableState, ToneOutputAmplitude.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioToneGenerator, Channel.Index, -1, false));
            yield return new SetPtDetectTgEnableDspParameters((UInt32)Channel.Module.Index, tgOn, module.DefinitionTableInfo);

            var amp = ToneOutputAmplitude.EditableState;
            yield return new SetPtDetectTgUiParameters((UInt32)module.Index, ToneOutputEnable.EditableState, ToneOutputFrequency.EditableState, amp, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioToneGenerator, Channel.Index, -1, false));
            yield return new SetPtDetectTgGainDspParameters((UInt32)module.Index, amp, module.DefinitionTableInfo);

            // The variable amp is reused to hold the output frequency, which then drives the
            // generator frequency and both detection filters.
            amp = ToneOutputFrequency.EditableState;
            yield return new SetPtDetectTgUiParameters((UInt32)module.Index, ToneOutputEnable.EditableState, amp, ToneOutputAmplitude.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioToneGenerator, Channel.Index, -1, false));
            yield return new SetPtDetectTgFreqDspParameters((UInt32)module.Index, amp, module.DefinitionTableInfo);
            yield return new SetPtDetectVoutFilterDspParameters((UInt32)module.Index, chId, amp, module.DefinitionTableInfo); //there is no UI control
            yield return new SetPtDetectIoutFilterDspParameters((UInt32)module.Index, chId, amp, module.DefinitionTableInfo);

            // Output voltage thresholds use the stored limits when the alarm is on and 0.0 and
            // 50.0 when off, as in the output alarm lambda.
            var enabled = ToneOutputAlarmEnable.EditableState;
            lo = enabled ? ToneOutputAmplitudeMinimum.EditableState : 0.0;  // lower value
            hi = enabled ? ToneOutputAmplitudeMaximum.EditableState : 50.0; // higher value
            yield return new SetPtDetectVoutThUiParameters((UInt32)module.Index, chId, enabled, ToneOutputAmplitudeMinimum.EditableState, ToneOutputAmplitudeMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioOutputVoltageThreshold, Channel.Index, -1, false));
            yield return new SetPtDetectVoutThDspParameters((UInt32)module.Index, chId, ThresholdType.Low, lo, module.DefinitionTableInfo);
            yield return new SetPtDetectVoutThDspParameters((UInt32)module.Index, chId, ThresholdType.High, hi, module.DefinitionTableInfo);

            enabled = LoadImpedanceAlarmEnable.EditableState;
            // Here lo and hi are named for the thresholds they feed; example: amplitude 10,
            // maximum 20, minimum 4 give Low 0.5 and High 2.5, while a disabled alarm gives Low
            // 0.0 and High 20.0.
            lo = enabled ? (ToneOutputAmplitude.EditableState) / LoadImpedenceMaximum.EditableState : 0.0; // low value
            hi = enabled ? (ToneOutputAmplitude.EditableState) / LoadImpedenceMinimum.EditableState : 20.0; // high value
            yield return new SetPtDetectLoutThUiParameters((UInt32)module.Index, chId, enabled, LoadImpedenceMinimum.EditableState, LoadImpedenceMaximum.EditableState, module.UiParameters.GetUiAreaOffset(ProcessingBlocks.GpioLoadThreshold, Channel.Index, -1, false));
            yield return new SetPtDetectIoutThDspParameters((UInt32)module.Index, chId, ThresholdType.High, hi, module.DefinitionTableInfo); // the "hi" value is calculated from the minimum impedance, and vice-versa
            yield return new SetPtDetectIoutThDspParameters((UInt32)module.Index, chId, ThresholdType.Low, lo, module.DefinitionTableInfo);
        }
        #endregion New Members

    }
}
