/*
 * Describes one amplifier model by giving fixed numeric limits for its state values. A static
 * constructor builds two shared registers, one keyed by state descriptor and one by enum
 * identifier. The two TryExtractStateDetails overrides check these registers first and fall back
 * to the base class on a miss. initChangeableRange adds limit sets for channel 1, channel 2 and
 * bridged mode into the inherited ChangeableRange. SortingIndex (which evaluates to -499) and
 * SnapshotModel override inherited members with constants.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali {
	/// <summary>
	/// Descrive l'amplificatore "4804" senza Dante.
	/// </summary>
	public class Duecanali4804NoDante : DuecanaliNoDante {
		#region campi
		/// <summary>
		/// Descriptor-keyed register read by the first TryExtractStateDetails overload; it holds a
		/// single entry, for MaxMainsCurrentStateDescriptor.Instance.
		/// </summary>
		private static readonly Dictionary<DalroVio.Entities.Components.StateDescriptor, DalroVio.Entities.Components.IStateDetails> m_stateDetailsDescriptorRegister;
		/// <summary>
		/// Enum-keyed register read by the second overload; the lookup takes no channel, so these
		/// five limiter entries return the same details whichever output mode is selected.
		/// </summary>
		private static readonly Dictionary<System.Enum, DalroVio.Entities.Components.IStateDetails> m_stateDetailsRegister;
		#endregion

		#region  Constructors

		/// <summary>
		/// Runs once before the type is first used, so both registers are built a single time and
		/// shared by every instance; this class only reads them afterwards.
		/// </summary>
		static Duecanali4804NoDante() {
			// PowerLimiter and CurrentLimiter appear only here, not in the per-mode ranges from
			// initChangeableRange; the three voltage limiters carry the channel 1 and bridged
			// figures (100 V RMS, 140 V peak and clip).
			m_stateDetailsRegister = new Dictionary<System.Enum, DalroVio.Entities.Components.IStateDetails>()
			{
			{Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 100.0, 0.1, 1.0, Globalization.UnitMeasure.Volt)},
			{Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 140.0, 0.1, 1.0, Globalization.UnitMeasure.Volt)},
			{Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 140.0, 0.1, 1.0, Globalization.UnitMeasure.Volt)},
			{Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 4000, 0.1, 1.0, Globalization.UnitMeasure.Watt)},
			{Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 60, 0.1, 1.0, Globalization.UnitMeasure.Ampere)}
			};

			// Unlike the enum entries, this details object gets the descriptor itself as its first
			// argument, followed by the numbers as given.
			m_stateDetailsDescriptorRegister = new Dictionary<DalroVio.Entities.Components.StateDescriptor, DalroVio.Entities.Components.IStateDetails>()
			{
			{ Audio.Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( Audio.Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, Globalization.UnitMeasure.Ampere)}
			};


		}

		/// <summary>
		/// Inizializza una nuova istanza della classe 
		/// </summary>
		public Duecanali4804NoDante() :base("D","4804-D4804","4804") {			
		}


		/// <summary>
		/// Each line reads an existing per-mode entry through the indexer and adds to it, so
		/// entries for CHANNEL_1, CHANNEL_2 and CHANNELS_BRIDGED must already exist. If
		/// ChangeableRange and its entries are Dictionary instances, Add throws ArgumentException
		/// on a key already present, so this must run once per instance and the base must not hold
		/// these keys.
		/// </summary>
		protected override void initChangeableRange() {
			// Channel 1 set: 100 V output voltage and 140 V mains voltage; the limiter thresholds
			// below repeat those two figures.
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_1].Add(Common.BaseSignalOutput.StateDetailsEnum.VOLTAGE, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 100.0, 0.01, 5.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_1].Add(Common.BaseSignalOutput.StateDetailsEnum.MAINS_VOLTAGE, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 140.0, 0.01, 5.0, Globalization.UnitMeasure.Volt));
			// Current (45 A) and mains current (60 A) are the same in all three modes.
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_1].Add(Common.BaseSignalOutput.StateDetailsEnum.CURRENT, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 45, 0.01, 5.0, Globalization.UnitMeasure.Ampere));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_1].Add(Common.BaseSignalOutput.StateDetailsEnum.MAINS_CURRENT, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 60, 0.01, 5.0, Globalization.UnitMeasure.Ampere));
			// 2.5*1000.0 evaluates to 2500 W; this ceiling and its step arguments repeat in every
			// mode.
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_1].Add(Common.OutputProcessingLine.StateDetailsEnum.W, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 2.5*1000.0, 1.0, 100.0, Globalization.UnitMeasure.Watt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_1].Add(Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 100.0, 0.1, 1.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_1].Add(Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 140.0, 0.1, 1.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_1].Add(Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 140.0, 0.1, 1.0, Globalization.UnitMeasure.Volt));

			// Channel 2 is the only mode with lower voltage figures, 70 V instead of 100 V and 100
			// V instead of 140 V, for both the voltage entries and the matching limiter
			// thresholds; current, mains current and power match channel 1.
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_2].Add(Common.BaseSignalOutput.StateDetailsEnum.VOLTAGE, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 70.0, 0.01, 5.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_2].Add(Common.BaseSignalOutput.StateDetailsEnum.MAINS_VOLTAGE, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 100.0, 0.01, 5.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_2].Add(Common.BaseSignalOutput.StateDetailsEnum.CURRENT, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 45, 0.01, 5.0, Globalization.UnitMeasure.Ampere));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_2].Add(Common.BaseSignalOutput.StateDetailsEnum.MAINS_CURRENT, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 60, 0.01, 5.0, Globalization.UnitMeasure.Ampere));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_2].Add(Common.OutputProcessingLine.StateDetailsEnum.W, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 2.5*1000.0, 1.0, 100.0, Globalization.UnitMeasure.Watt));
			// RMS threshold follows this mode's 70 V output voltage, as peak and clip follow its
			// 100 V mains voltage.
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_2].Add(Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 70.0, 0.1, 1.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_2].Add(Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 100.0, 0.1, 1.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNEL_2].Add(Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 100.0, 0.1, 1.0, Globalization.UnitMeasure.Volt));

			// Bridged mode repeats the channel 1 figures line for line.
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNELS_BRIDGED].Add(Common.BaseSignalOutput.StateDetailsEnum.VOLTAGE, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 100.0, 0.01, 5.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNELS_BRIDGED].Add(Common.BaseSignalOutput.StateDetailsEnum.MAINS_VOLTAGE, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 140.0, 0.01, 5.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNELS_BRIDGED].Add(Common.BaseSignalOutput.StateDetailsEnum.CURRENT, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 45, 0.01, 5.0, Globalization.UnitMeasure.Ampere));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNELS_BRIDGED].Add(Common.BaseSignalOutput.StateDetailsEnum.MAINS_CURRENT, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 60, 0.01, 5.0, Globalization.UnitMeasure.Ampere));
			base.ChangeableRange[(System.Enum)Common.DipSwitch.CHANNELS_BRIDGED].Add(Common.OutputProcessingLine.StateDetailsEnum.W, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 2.5*1000.0, 1.0, 100.0, Globalization.UnitMeasure.Watt));
			// The shorter (Enum) cast is the same System.Enum conversion as above, available
			// through the using System directive.
			base.ChangeableRange[(Enum)Common.DipSwitch.CHANNELS_BRIDGED].Add(Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 100.0, 0.1, 1.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(Enum)Common.DipSwitch.CHANNELS_BRIDGED].Add(Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 140.0, 0.1, 1.0, Globalization.UnitMeasure.Volt));
			base.ChangeableRange[(Enum)Common.DipSwitch.CHANNELS_BRIDGED].Add(Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails( 0, 0, 140.0, 0.1, 1.0, Globalization.UnitMeasure.Volt));
		}

		/// <summary>
		/// Prova a estrarre una descrizione dello stato corrente, a seconda del descrittore fornito.
		/// </summary>
		protected override bool TryExtractStateDetails(DalroVio.Entities.Components.StateDescriptor descriptor, out DalroVio.Entities.Components.IStateDetails details) {
			// Local entries win: when the descriptor is found here the base class is never asked,
			// so this register overrides any base entry for the same descriptor. A null descriptor
			// makes Dictionary.TryGetValue throw ArgumentNullException before the base is reached.
			if (m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details))
				return true;
			// On a miss TryGetValue has already set details to null; the base call assigns it
			// again, so the result is whatever the base reports.
			return base.TryExtractStateDetails(descriptor, out details);
		}

		/// <summary>
		/// Same local-first lookup as the descriptor overload, keyed by enum value instead.
		/// </summary>
		protected override bool TryExtractStateDetails(Enum stateDetailsId, out DalroVio.Entities.Components.IStateDetails details) {
			// Boxed enum keys match on both enum type and value, so an identifier from another
			// enum with the same underlying number is not found here and falls through to the
			// base.
			if (m_stateDetailsRegister.TryGetValue(stateDetailsId, out details))
				return true;
			// Entries not in the local register, such as VOLTAGE or W, are resolved by the base
			// class alone.
			return base.TryExtractStateDetails(stateDetailsId, out details);
		}
		#endregion
		#region inherited
		/// <summary>
		/// Get a value that represents the position of the Model during sorting.
		/// </summary>
		public override int SortingIndex => -(500 - 1);

		/// <summary>
		/// Constant for every instance, independent of the strings passed to the base constructor.
		/// </summary>
		public override string SnapshotModel => "CH4-2-0";
		#endregion
	}

}
