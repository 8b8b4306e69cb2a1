/*
 * Exposes a speaker channel's dynamic pressure control settings as editable components that send
 * protocol commands to the device when edited and take in state the device reports back.
 * InnerInitialize runs the base setup and then InitializeComponents, which builds each component
 * from a state-details entry (limits, unit, default) and a callback that calls InvokeCommand. Each
 * of the three pressure gains is paired with a polarity flag. Outgoing commands carry the
 * magnitude and the polarity together, and HandleUpdateOperation splits an incoming signed gain
 * back into the two. The high-pass filter enable is inverted to and from a "disabled" flag on the
 * wire.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;
using DalroVio.Globalization;
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;

namespace DalroVio.Audio.Models.Ipal.IPAL.Speaker
{
    /// <summary>
    /// Receives PressureModelParams through IHandleUpdateOperation and copies each field into the
    /// matching component's remote state.
    /// </summary>
    public class DynamicPressureControl : BlockBase, IHandleUpdateOperation<PressureModelParams>
    {
        /// <summary>
        /// Keys into m_stateDetailsRegister. The three polarity properties have no key here because
        /// they take their details from PhaseReverseStateDescriptor.Instance.
        /// </summary>
        public enum StateDetailsEnum
        {
            ImpedanceCtrlLow,
            ImpedanceCtrlHigh,
            ImpedanceCtrlAddedRe,
            PressureCtrlLow,
            PressureCtrlHigh,
            PressureCtrlSlope,
            PressureCtrlGain,
            PressureCtrlDerivativeGain,
            PressureCtrlIntegralGain,
            HighPassPressureFilterEnable
        }

        public DoubleComponent ImpedanceCtrlLow { get; private set; }

        public DoubleComponent ImpedanceCtrlHigh { get; private set; }

        public DoubleComponent ImpedanceCtrlAddedRe { get; private set; }

        public DoubleComponent PressureCtrlLow { get; private set; }

        public DoubleComponent PressureCtrlHigh { get; private set; }

        public DoubleComponent PressureCtrlSlope { get; private set; }
        /// <summary>
        /// Holds only the gain magnitude. The sign sent to and read from the device is carried by
        /// the matching polarity property below.
        /// </summary>
        public Gain PressureCtrlGain { get; private set; }
        public Polarity PressureCtrlGainPolarity { get; private set; }
        public Gain PressureCtrlIntegralGain { get; private set; }
        public Polarity PressureCtrlIntegralGainPolarity { get; private set; }
        public Gain PressureCtrlDerivativeGain { get; private set; }
        public Polarity PressureCtrlDerivativeGainPolarity { get; private set; }

        /// <summary>
        /// Yields null when the parent is not an IPALChannel, and the HighPassPressureFilterEnable
        /// callback dereferences this property.
        /// </summary>
        public IPALChannel Channel => Parent as IPALChannel;

        public Enable HighPassPressureFilterEnable { get; private set; }

        /// <summary>
        /// Shared by all instances. The three gain entries give only a default of -100 dB and hand
        /// their value limits to PressureGainCoercer. Each of the three gain entries gets its own
        /// coercer instance.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            {StateDetailsEnum.ImpedanceCtrlLow, new NumericalChangeableStateDetails(1000, 10, 2000, 1, 5, UnitMeasure.Hertz)},
            {StateDetailsEnum.ImpedanceCtrlHigh, new NumericalChangeableStateDetails(1000, 10, 2000, 1, 5, UnitMeasure.Hertz)},
            {StateDetailsEnum.ImpedanceCtrlAddedRe, new NumericalChangeableStateDetails(1, -10, 10, 0.01, 1,UnitMeasure.Ohm)},
            {StateDetailsEnum.PressureCtrlLow, new NumericalChangeableStateDetails(300, 10, 2000, 1, 5, UnitMeasure.Hertz)},
            {StateDetailsEnum.PressureCtrlHigh, new NumericalChangeableStateDetails(10, 0, 2000, 1, 5, UnitMeasure.Hertz)},
            {StateDetailsEnum.PressureCtrlGain, new NumericalChangeableStateDetails(defaultValue: -100, coercer: new PressureGainCoercer(), unitMeasure: UnitMeasure.Decibel)},
            {StateDetailsEnum.PressureCtrlIntegralGain, new NumericalChangeableStateDetails(defaultValue: -100, coercer: new PressureGainCoercer(), unitMeasure: UnitMeasure.Decibel)},
            {StateDetailsEnum.PressureCtrlDerivativeGain, new NumericalChangeableStateDetails(defaultValue: -100, coercer: new PressureGainCoercer(), unitMeasure: UnitMeasure.Decibel)},
            {StateDetailsEnum.PressureCtrlSlope, new NumericalChangeableStateDetails(6, 6, 12, 1, 2, UnitMeasure.DecibelPerOctave)},
            {StateDetailsEnum.HighPassPressureFilterEnable, new BooleanStateDetails(true)}
        };

        public DynamicPressureControl(IComponentContainer parent) : base("DPC", parent)
        {
        }

        /// <summary>
        /// Runs the base double coercion first, then snaps any result below GoToMinimumThreshold
        /// down to Minimum. For example, -60 becomes Minimum while -47.5 is kept, so no value
        /// between Minimum and -48 survives coercion.
        /// </summary>
        public class PressureGainCoercer : DoubleChangeableValueCoercer
        {
            public double GoToMinimumThreshold { get; private set; }

            public PressureGainCoercer()
                : base(-100, 40, 0.5, 2)
            {
                GoToMinimumThreshold = -48;
            }

            public override double Coerce(double value, object parameter)
            {
                double ret = base.Coerce(value, parameter);
                return ret < GoToMinimumThreshold ? Minimum : ret;
            }
        }

        /// <summary>
        /// Falls back to the base lookup for keys not in the register, such as
        /// PhaseReverseStateDescriptor.Instance. A registered entry that is not an
        /// IStateDetails&lt;T&gt; comes back as null because of the as cast.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            return m_stateDetailsRegister.ContainsKey(objectId) ? m_stateDetailsRegister[objectId] as IStateDetails<T> : base.GetStateDetailsInternal<T>(objectId);
        }

        /// <summary>
        /// Every component gets IsNotInitializing as its guard argument. Each gain and its polarity
        /// read each other's current state in their callbacks, so changing either one re-sends both
        /// in a single command. The cross-references only run when a callback fires, which happens
        /// after all properties are assigned.
        /// </summary>
        protected virtual void InitializeComponents()
        {
			// Values are narrowed to float for the protocol commands.
			ImpedanceCtrlAddedRe = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ImpedanceCtrlAddedRe), value =>
			{
				InvokeCommand(new SetPressureImpedanceCtrlAddedReCommand((float)value));
			}, IsNotInitializing, nameof(ImpedanceCtrlAddedRe));
			AddComponent(ImpedanceCtrlAddedRe);
			ImpedanceCtrlLow = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ImpedanceCtrlLow), value =>
			{
				InvokeCommand(new SetPressureImpedanceCtrlBandwidthCommand((float)value));
			}, IsNotInitializing, nameof(ImpedanceCtrlLow));
			AddComponent(ImpedanceCtrlLow);
			ImpedanceCtrlHigh = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ImpedanceCtrlHigh), value =>
			{
				InvokeCommand(new SetPressureImpedanceCtrlHighCommand((float)value));
			}, IsNotInitializing, nameof(ImpedanceCtrlHigh));
			AddComponent(ImpedanceCtrlHigh);
			PressureCtrlLow = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.PressureCtrlLow), value =>
			{
				InvokeCommand(new SetPressureCtrlBandwidthCommand((float)value));
			}, IsNotInitializing, nameof(PressureCtrlLow));
			AddComponent(PressureCtrlLow);
			PressureCtrlHigh = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.PressureCtrlHigh), value =>
			{
				InvokeCommand(new SetPressureCtrlHighCommand((float)value));
			}, IsNotInitializing, nameof(PressureCtrlHigh));
			AddComponent(PressureCtrlHigh);
			PressureCtrlGainPolarity = new Polarity(this, GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance), value =>
			{
				// Resends the paired gain's decoded value with the new polarity. Any value at or
				// below 0.00001, negative ones included, is sent as exactly 0. For example,
				// 0.000005 is sent as 0.
				float newValue = (float)PressureCtrlGain.DecodedEditableState;
				if(newValue <= 0.00001) newValue = 0;
				InvokeCommand(new SetPressureCtrlGainCommand(newValue, value));
			}, IsNotInitializing, nameof(PressureCtrlGainPolarity));
			AddComponent(PressureCtrlGainPolarity);
			PressureCtrlGain = new Gain(this, GetStateDetails<double>(StateDetailsEnum.PressureCtrlGain), value =>
			{
				// Applies the same at-or-below-0.00001 to zero clamp as the polarity callback,
				// then pairs the magnitude with the current polarity.
				float gain = (float)value;
				if (gain <= 0.00001) gain = 0;
				InvokeCommand(new SetPressureCtrlGainCommand(gain, PressureCtrlGainPolarity.EditableState));
			}, IsNotInitializing, nameof(PressureCtrlGain));
			AddComponent(PressureCtrlGain);
			// Same pairing as the proportional gain, for the integral term.
			PressureCtrlIntegralGainPolarity = new Polarity(this, GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance), value =>
			{
				float newValue = (float)PressureCtrlIntegralGain.DecodedEditableState;
				if (newValue <= 0.00001) newValue = 0;
				InvokeCommand(new SetPressureCtrlIntegralGainCommand(newValue, value));
			}, IsNotInitializing, nameof(PressureCtrlIntegralGainPolarity));
			AddComponent(PressureCtrlIntegralGainPolarity);
			PressureCtrlIntegralGain = new Gain(this, GetStateDetails<double>(StateDetailsEnum.PressureCtrlIntegralGain), value =>
			{
				float gain = (float)value;
				if (gain <= 0.00001) gain = 0;
				InvokeCommand(new SetPressureCtrlIntegralGainCommand(gain, PressureCtrlIntegralGainPolarity.EditableState));
			}, IsNotInitializing, nameof(PressureCtrlIntegralGain));
			AddComponent(PressureCtrlIntegralGain);
			// Same pairing as the proportional gain, for the derivative term.
			PressureCtrlDerivativeGainPolarity = new Polarity(this, GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance), value =>
			{
				float newValue = (float)PressureCtrlDerivativeGain.DecodedEditableState;
				if (newValue <= 0.00001) newValue = 0;
				InvokeCommand(new SetPressureCtrlDerivativeGainCommand(newValue, value));
			}, IsNotInitializing, nameof(PressureCtrlDerivativeGainPolarity));
			AddComponent(PressureCtrlDerivativeGainPolarity);
			PressureCtrlDerivativeGain = new Gain(this, GetStateDetails<double>(StateDetailsEnum.PressureCtrlDerivativeGain), value =>
			{
				float gain = (float)value;
				if (gain <= 0.00001) gain = 0;
				InvokeCommand(new SetPressureCtrlDerivativeGainCommand(gain, PressureCtrlDerivativeGainPolarity.EditableState));
			}, IsNotInitializing, nameof(PressureCtrlDerivativeGain));
			AddComponent(PressureCtrlDerivativeGain);
			PressureCtrlSlope = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.PressureCtrlSlope), value =>
			{
				// The cast to ushort drops any fractional part, so 8.7 is sent as 8. The register
				// limits this setting to 6–12 dB/octave.
				InvokeCommand(new SetPressureCtrlSlopeCommand((ushort)value));
			}, IsNotInitializing, nameof(PressureCtrlSlope));
			AddComponent(PressureCtrlSlope);
			// The device command holds several channel flags at once. The other three are re-read
			// from the parent channel's current editable state so they are sent unchanged.
			HighPassPressureFilterEnable = new Enable(this, GetStateDetails<bool>(StateDetailsEnum.HighPassPressureFilterEnable), (value) =>
			{
				InvokeCommand(new SetChannelMiscellaneousCommand(
					Channel.IsExternalGainDisabled.EditableState,
					Channel.EfficiencyProtection.Enable.EditableState,
					Channel.IsPressureSensorGain20Enabled.EditableState,
					!value));
			}, IsNotInitializing, nameof(HighPassPressureFilterEnable));
			AddComponent(HighPassPressureFilterEnable);
		}

		/// <summary>
		/// The base initialization runs before the components are created.
		/// </summary>
		protected override void InnerInitialize()
        {
            base.InnerInitialize();

            InitializeComponents();
        }

        /// <summary>
        /// Pushes reported device values into the components as remote state without issuing
        /// commands. Gains arrive signed and are split: -3.5 becomes magnitude 3.5 with polarity
        /// true, while 0 or 2.0 keeps the value with polarity false. Returns true on every call.
        /// </summary>
        public bool HandleUpdateOperation(PressureModelParams data)
        {
            ImpedanceCtrlAddedRe.UpdateRemoteState(data.ImpedanceCtrlAddedRe);
            ImpedanceCtrlLow.UpdateRemoteState(data.ImpedanceCtrlLow);
            ImpedanceCtrlHigh.UpdateRemoteState(data.ImpedanceCtrlHigh);
            PressureCtrlSlope.UpdateRemoteState(data.PressureCtrlSlope);
            PressureCtrlLow.UpdateRemoteState(data.PressureCtrlLow);
            PressureCtrlHigh.UpdateRemoteState(data.PressureCtrlHigh);
            // The same local is reused for all three gains. Each block sets the magnitude before
            // its polarity.
            float value = data.PressureCtrlGain;
            if (value < 0)
            {
                PressureCtrlGain.UpdateRemoteState(-1 * value);
                PressureCtrlGainPolarity.UpdateRemoteState(true);
            }
            else
            {
                PressureCtrlGain.UpdateRemoteState(value);
                PressureCtrlGainPolarity.UpdateRemoteState(false);
            }
            value = data.PressureCtrlIntegralGain;
            if (value < 0)
            {
                PressureCtrlIntegralGain.UpdateRemoteState(-1 * value);
                PressureCtrlIntegralGainPolarity.UpdateRemoteState(true);
            }
            else
            {
                PressureCtrlIntegralGain.UpdateRemoteState(value);
                PressureCtrlIntegralGainPolarity.UpdateRemoteState(false);
            }
            value = data.PressureCtrlDerivativeGain;
            if (value < 0)
            {
                PressureCtrlDerivativeGain.UpdateRemoteState(-1 * value);
                PressureCtrlDerivativeGainPolarity.UpdateRemoteState(true);
            }
            else
            {
                PressureCtrlDerivativeGain.UpdateRemoteState(value);
                PressureCtrlDerivativeGainPolarity.UpdateRemoteState(false);
            }
            // Inverted back from the device's "disabled" flag to match the enable component.
            HighPassPressureFilterEnable.UpdateRemoteState(!data.HighPassPressureFilterDisabled);
            return true;
        }
    }
}
