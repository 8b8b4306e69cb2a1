/*
 * Supplies numeric range details for one amplifier model, either from two static lookup tables or
 * from per-dip-switch tables filled in when the base class calls initChangeableRange. The static
 * constructor builds both tables once per application domain, so every instance shares the same
 * detail objects. The two TryExtractStateDetails overrides check their table first and fall back
 * to the base class only on a miss, so an entry here takes precedence over anything the base would
 * return for the same key. The ChangeableRange entries are separate objects from the static
 * tables, so editing one never changes the other.
 */
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    /// <summary>
    /// Model-specific subclass whose only state is the static tables and the ChangeableRange
    /// entries it adds.
    /// </summary>
    public class Quattrocanali1204DspPlus : QuattrocanaliDspPlus
	{
		#region Constructors

		/// <summary>
		/// Passes three fixed strings to the base constructor; each instance gets the same values.
		/// </summary>
		public Quattrocanali1204DspPlus() : base("Q", "1204-2404", "1204") { }

		#endregion

		#region Fields

		/// <summary>
		/// Keyed by StateDescriptor objects, so a lookup succeeds only for a key equal to a stored
		/// one, such as the same Instance singleton.
		/// </summary>
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keyed by boxed enum values, and Enum equality compares type as well as value, so a value
        /// of another enum type with the same number does not match.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once before the type is first used, so both tables are complete before any
        /// TryExtractStateDetails call. An exception here, such as a duplicate key, makes the type
        /// unusable.
        /// </summary>
        static Quattrocanali1204DspPlus()
        {
            // Five entries, one per StateDetailsMaxSupportedThresholdEnum value used here; adding
            // a key twice in this initializer throws ArgumentException.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                {
                    StateDetailsMaxSupportedThresholdEnum.SinglePath, new NumericalChangeableStateDetails(
                        0.0, 0.0, 100.0, .1, 1.0, UnitMeasure.Watt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.MainsCurrent, new NumericalChangeableStateDetails(
                        0.0, 0.0, 140.0, .1, 1.0, UnitMeasure.Ampere)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.IndirectMains, new NumericalChangeableStateDetails(
                        0.0, 0.0, 140.0, .1, 1.0, UnitMeasure.Volt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.Temperature, new NumericalChangeableStateDetails(
                        0.0, 0.0, 1200.0, .1, 1.0, UnitMeasure.Celsius)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.OutputImpedance, new NumericalChangeableStateDetails(
                        0.0, 0.0, 30.0, .1, 1.0, UnitMeasure.Volt)
                }
            };

			// Only this variant passes the descriptor itself as the first constructor argument,
			// ahead of the five numbers.
			m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>() 
			{
				{ MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9.0, 3.0, 9.0, 1.0, 3.0, UnitMeasure.Ampere) }
			};
		}

		#endregion

		#region Models Specific Behaviors

		/// <inheritdoc/>
		public override string SnapshotModel => "CH4-4-1";

		#endregion

		/// <summary>
		/// Initializes the changeable ranges for each dip switch configuration.
		/// </summary>
		protected override void initChangeableRange()
        {
			// DipSwitch0 gets eight entries and has no OutputImpedance entry, unlike DipSwitch1
			// and DipSwitch2.
			ChangeableRange[DipSwitch.DipSwitch0].Add(BaseSignalOutput.StateDetailsEnum.ChannelGain, new NumericalChangeableStateDetails(
				0.0, 0.0, 70, 0.01, 5.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch0].Add(BaseSignalOutput.StateDetailsEnum.OutSensLine, new NumericalChangeableStateDetails(
				0.0, 0.0, 80, 0.01, 5.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch0].Add(BaseSignalOutput.StateDetailsEnum.MainsLimit, new NumericalChangeableStateDetails(
				0.0, 0.0, 30, 0.01, 5.0, UnitMeasure.Ampere));
			ChangeableRange[DipSwitch.DipSwitch0].Add(BaseSignalOutput.StateDetailsEnum.MainsTimeLimit, new NumericalChangeableStateDetails(
				0.0, 0.0, 45, 0.01, 5.0, UnitMeasure.Ampere));
			ChangeableRange[DipSwitch.DipSwitch0].Add(OutputProcessingLine.StateDetailsEnum.OutputLimiter, new NumericalChangeableStateDetails(
				0, 0, 1500, 1.0, 100, UnitMeasure.Watt));
			ChangeableRange[DipSwitch.DipSwitch0].Add(StateDetailsMaxSupportedThresholdEnum.SinglePath, new NumericalChangeableStateDetails(
				0, 0, 100, .1, 1.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch0].Add(StateDetailsMaxSupportedThresholdEnum.MainsCurrent, new NumericalChangeableStateDetails(
				0, 0, 140, .1, 1.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch0].Add(StateDetailsMaxSupportedThresholdEnum.IndirectMains, new NumericalChangeableStateDetails(
				0, 0, 140, .1, 1.0, UnitMeasure.Volt));

			// Same keys as DipSwitch0 plus OutputImpedance. The third number differs for
			// OutSensLine (100 vs 80), MainsLimit (45 vs 30), SinglePath (70 vs 100), and
			// MainsCurrent and IndirectMains (100 vs 140).
			ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.ChannelGain, new NumericalChangeableStateDetails(
				0.0, 0.0, 70, 0.01, 5.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.OutSensLine, new NumericalChangeableStateDetails(
				0.0, 0.0, 100, 0.01, 5.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.MainsLimit, new NumericalChangeableStateDetails(
				0.0, 0.0, 45, 0.01, 5.0, UnitMeasure.Ampere));
			ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.MainsTimeLimit, new NumericalChangeableStateDetails(
				0.0, 0.0, 45, 0.01, 5.0, UnitMeasure.Ampere));
			ChangeableRange[DipSwitch.DipSwitch1].Add(OutputProcessingLine.StateDetailsEnum.OutputLimiter, new NumericalChangeableStateDetails(
				0, 0, 1500, 1.0, 100, UnitMeasure.Watt));
			ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.SinglePath, new NumericalChangeableStateDetails(
				0.0, 0.0, 70, 0.1, 1.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.MainsCurrent, new NumericalChangeableStateDetails(
				0.0, 0.0, 100, .1, 1.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.IndirectMains, new NumericalChangeableStateDetails(
				0.0, 0.0, 100, .1, 1.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.OutputImpedance, new NumericalChangeableStateDetails(
				0.0, 0.0, 45, .1, 1.0, UnitMeasure.Ampere));

			// Nine entries like DipSwitch1, but ChannelGain rises to 100 and OutSensLine to 140,
			// while the threshold entries return to the DipSwitch0 values.
			ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.ChannelGain, new NumericalChangeableStateDetails(
				0.0, 0.0, 100, 0.01, 5.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.OutSensLine, new NumericalChangeableStateDetails(
				0.0, 0.0, 140, 0.01, 5.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.MainsLimit, new NumericalChangeableStateDetails(
				0.0, 0.0, 45, 0.01, 5.0, UnitMeasure.Ampere));
			ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.MainsTimeLimit, new NumericalChangeableStateDetails(
				0.0, 0.0, 45, 0.01, 5.0, UnitMeasure.Ampere));
			ChangeableRange[DipSwitch.DipSwitch2].Add(OutputProcessingLine.StateDetailsEnum.OutputLimiter, new NumericalChangeableStateDetails(
				0, 0, 1500, 1.0, 100, UnitMeasure.Watt));
			ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.SinglePath, new NumericalChangeableStateDetails(
				0.0, 0.0, 100, .1, 1.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.MainsCurrent, new NumericalChangeableStateDetails(
				0.0, 0.0, 140, .1, 1.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.IndirectMains, new NumericalChangeableStateDetails(
				0.0, 0.0, 140, .1, 1.0, UnitMeasure.Volt));
			ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.OutputImpedance, new NumericalChangeableStateDetails(
				0.0, 0.0, 45, .1, 1.0, UnitMeasure.Ampere));
		}

		#region IStateDetailsProvider Overrides

		/// <inheritdoc/>
		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// The short-circuit || means a hit in the local table returns true without calling
			// base. On a miss TryGetValue sets details to null, and the base call then overwrites
			// it with its own result.
			return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
		}
		/// <inheritdoc/>
		protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // For example, Temperature is found in the table from the static constructor and
            // returned without consulting base. Any enum outside the five keys, such as a
            // BaseSignalOutput value, goes to the base implementation.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                || base.TryExtractStateDetails(stateDetailsId, out details);
        }

		#endregion
	}
}
