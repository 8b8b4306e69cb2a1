/*
 * Describes one amplifier model by the numeric ranges of its states. A static constructor fills
 * two shared lookup tables: one keyed by enum state id and one keyed by state descriptor. The two
 * TryExtractStateDetails overrides look in these tables first and pass any id or descriptor not
 * found there to the base class, so a table entry here hides the base entry for the same key.
 * initChangeableRange adds the same eight state ids to each of three DipSwitch settings. Each id
 * gets limits that depend on which setting is active.
 */
using Common = DalroVio.Audio.Common;
namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali {

	using System;
	using System.Collections.Generic;

	using DalroVio.Entities.Components;

	using Details = DalroVio.Audio.Components.Details;
	using Descriptors = DalroVio.Audio.Components.Descriptors;

	using Enums = DalroVio.Audio.Models.Flexa.Enums;

	using Globalization = DalroVio.Globalization;

	using ModelDescriptors = DalroVio.Audio.Models.Components.Descriptors;


	/// <summary>
	/// Concrete model on top of DuecanaliNoDante that changes only constructor arguments, state
	/// detail lookups, changeable ranges and the snapshot model string.
	/// </summary>
	public class Duecanali1604NoDante: DuecanaliNoDante {

		 /// <summary>
		 /// A static constructor runs once, before the type is first used. Both tables are
		 /// therefore filled before any instance can call TryExtractStateDetails, and all instances
		 /// share them.
		 /// </summary>
		 static Duecanali1604NoDante() {
			// Maps threshold channel ids to details with maximums of 100, 140, 140, 1600 and 30. A
			// repeated key in this initializer would make Add throw, which surfaces as a type
			// initialization failure for the whole class.
			m_stateDetailsRegister = new Dictionary<Enum, IStateDetails> {
				{ Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel1Enum, new Details.NumericalChangeableStateDetails(0, 0.00, 100, 0.1, 1,		Globalization.UnitMeasure.Watt) },
				{ Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel2Enum, new Details.NumericalChangeableStateDetails(0, 0.00, 140, 0.1, 1,		Globalization.UnitMeasure.Ampere) },
				{ Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel5Enum, new Details.NumericalChangeableStateDetails(0, 0.00, 140, 0.1, 1,		Globalization.UnitMeasure.Volt) },
				{ Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel3Enum, new Details.NumericalChangeableStateDetails(0, 0.00, 1600, 0.1, 1,	Globalization.UnitMeasure.Celsius) },
				{ Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel4Enum, new Details.NumericalChangeableStateDetails(0, 0.00, 30, 0.1, 1,		Globalization.UnitMeasure.Volt) }
			};

			// Holds a single entry and uses the constructor overload that takes the descriptor
			// itself as its first argument. Only MaxMainsCurrentStateDescriptor gets
			// model-specific details through the descriptor path.
			m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails> {
				{
					ModelDescriptors.MaxMainsCurrentStateDescriptor.Instance
					,new Details.NumericalChangeableStateDetails(ModelDescriptors.MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, Globalization.UnitMeasure.Ampere) 
				}
			};
		}


		/// <summary>
		/// Passes three fixed strings to the base constructor; every instance of this model is
		/// built with the same values.
		/// </summary>
		public Duecanali1604NoDante() : base("Q", "1604-1604", "1604") { }

		/// <summary>
		/// Current limits (30 continuous, 45 peak, in amperes) and the 2000 W power limit are
		/// identical for all three settings. Only the voltage ceilings change: Five1 allows 85/120,
		/// Nine16 allows 70/100 and All allows 100/140, where each pair is output/peak. The
		/// threshold channels 1, 2 and 5 follow those same ceilings.
		/// </summary>
		protected override void initChangeableRange() {
			ChangeableRange[Common::DipSwitch.Five1].Add(Common::BaseSignalOutput.StateDetailsEnum.OutputVoltageStateDetails,				new Details.NumericalChangeableStateDetails(0, 0.00,	85, 0.01, 5,	    Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.Five1].Add(Common::BaseSignalOutput.StateDetailsEnum.PeakOutputVoltageStateDetails,		new Details.NumericalChangeableStateDetails(0, 0.00,	120, 0.01, 5,	Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.Five1].Add(Common::BaseSignalOutput.StateDetailsEnum.OutputCurrentStateDetails,				new Details.NumericalChangeableStateDetails(0, 0.00,	30, 0.01, 5,		Globalization.UnitMeasure.Ampere)	);
			ChangeableRange[Common::DipSwitch.Five1].Add(Common::BaseSignalOutput.StateDetailsEnum.PeakOutputCurrentStateDetails,		new Details.NumericalChangeableStateDetails(0, 0.00,	45, 0.01, 5,		Globalization.UnitMeasure.Ampere)	);
			ChangeableRange[Common::DipSwitch.Five1].Add(OutputProcessingLine.StateDetailsEnum.OutputPowerStateDetails,				new Details.NumericalChangeableStateDetails(0, 0.00, 2000, 1, 100,		Globalization.UnitMeasure.Watt)		);
			// The threshold entries use a 0.1 step where the output entries use 0.01. Their upper
			// limits match the voltage and peak voltage ceilings of the same setting.
			ChangeableRange[Common::DipSwitch.Five1].Add(Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel1Enum,			new Details.NumericalChangeableStateDetails(0, 0.00,	100, 0.1, 1,    Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.Five1].Add(Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel2Enum,			new Details.NumericalChangeableStateDetails(0, 0.00,	140, 0.1, 1,    Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.Five1].Add(Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel5Enum,			new Details.NumericalChangeableStateDetails(0, 0.00,	140, 0.1, 1,    Globalization.UnitMeasure.Volt)		);

			// Nine16 has the lowest voltage ceilings of the three settings. For example,
			// OutputVoltage tops out at 70 here, against 85 for Five1 and 100 for All.
			ChangeableRange[Common::DipSwitch.Nine16].Add(Common::BaseSignalOutput.StateDetailsEnum.OutputVoltageStateDetails,			new Details.NumericalChangeableStateDetails(0, 0.00,	70, 0.01, 5,		Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.Nine16].Add(Common::BaseSignalOutput.StateDetailsEnum.PeakOutputVoltageStateDetails,		new Details.NumericalChangeableStateDetails(0, 0.00,	100, 0.01, 5,	Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.Nine16].Add(Common::BaseSignalOutput.StateDetailsEnum.OutputCurrentStateDetails,			new Details.NumericalChangeableStateDetails(0, 0.00,	30, 0.01, 5,		Globalization.UnitMeasure.Ampere)	);
			ChangeableRange[Common::DipSwitch.Nine16].Add(Common::BaseSignalOutput.StateDetailsEnum.PeakOutputCurrentStateDetails,	    new Details.NumericalChangeableStateDetails(0, 0.00,	45, 0.01, 5,		Globalization.UnitMeasure.Ampere)	);
			ChangeableRange[Common::DipSwitch.Nine16].Add(OutputProcessingLine.StateDetailsEnum.OutputPowerStateDetails,			new Details.NumericalChangeableStateDetails(0, 0.00, 2000, 1, 100,		Globalization.UnitMeasure.Watt)		);
			ChangeableRange[Common::DipSwitch.Nine16].Add(Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel1Enum,			new Details.NumericalChangeableStateDetails(0, 0.00,	70, 0.1, 1,		Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.Nine16].Add(Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel2Enum,			new Details.NumericalChangeableStateDetails(0, 0.00,	100, 0.1, 1,	Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.Nine16].Add(Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel5Enum,			new Details.NumericalChangeableStateDetails(0, 0.00,	100, 0.1, 1,	Globalization.UnitMeasure.Volt)		);

			// All has the widest voltage ceilings. They match the maximums of threshold channels
			// 1, 2 and 5 in the static enum table, which are 100, 140 and 140.
			ChangeableRange[Common::DipSwitch.All].Add(Common::BaseSignalOutput.StateDetailsEnum.OutputVoltageStateDetails,			new Details.NumericalChangeableStateDetails(0, 0.00,	100, 0.01, 5,	    Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.All].Add(Common::BaseSignalOutput.StateDetailsEnum.PeakOutputVoltageStateDetails,		new Details.NumericalChangeableStateDetails(0, 0.00,	140, 0.01, 5,	    Globalization.UnitMeasure.Volt)	    );
			ChangeableRange[Common::DipSwitch.All].Add(Common::BaseSignalOutput.StateDetailsEnum.OutputCurrentStateDetails,			new Details.NumericalChangeableStateDetails(0, 0.00,	30, 0.01, 5,		Globalization.UnitMeasure.Ampere)   );
			ChangeableRange[Common::DipSwitch.All].Add(Common::BaseSignalOutput.StateDetailsEnum.PeakOutputCurrentStateDetails,		new Details.NumericalChangeableStateDetails(0, 0.00,	45, 0.01, 5,		Globalization.UnitMeasure.Ampere)	);
			ChangeableRange[Common::DipSwitch.All].Add(OutputProcessingLine.StateDetailsEnum.OutputPowerStateDetails,				new Details.NumericalChangeableStateDetails(0, 0.00, 2000, 1, 100,		Globalization.UnitMeasure.Watt)		);
			ChangeableRange[Common::DipSwitch.All].Add(Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel1Enum,			new Details.NumericalChangeableStateDetails(0, 0.00,	100, 0.1, 1,	Globalization.UnitMeasure.Volt)		);
			ChangeableRange[Common::DipSwitch.All].Add(Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel2Enum,			new Details.NumericalChangeableStateDetails(0, 0.00,	140, 0.1, 1,    Globalization.UnitMeasure.Volt)	    );
			ChangeableRange[Common::DipSwitch.All].Add(Enums.StateDetailsMaxSupportedThresholdEnum.StateDetailsChannel5Enum,			new Details.NumericalChangeableStateDetails(0, 0.00,	140, 0.1, 1,	Globalization.UnitMeasure.Volt)		);
		}


		/// <summary>
		/// TryGetValue sets details on a miss as well as a hit, but the base call below assigns it
		/// again, so a failed local lookup leaves nothing behind.
		/// </summary>
		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) {
			// First check if this is a specialized state descriptor for this model.
			if(m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details))
				return true;

			// Any descriptor other than MaxMainsCurrentStateDescriptor is resolved by the base
			// class, so its result decides the return value.
			return base.TryExtractStateDetails(descriptor, out details);
		}


		/// <summary>
		/// Threshold channel ids 1 to 5 return the static table's details here, not the base
		/// class's. The per-DipSwitch values in ChangeableRange are stored separately and are not
		/// read by this lookup.
		/// </summary>
		protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) {
			// First check if this is a specialized state details id for this model.
			if(m_stateDetailsRegister.TryGetValue(stateDetailsId, out details))
				return true;

			// Ids missing from the model table fall through unchanged to the base class lookup.
			return base.TryExtractStateDetails(stateDetailsId, out details);
		}


		/// <summary>
		/// The arguments are constants, so this always yields "CH4-2-3": 2 fills {0} and 3 fills
		/// {1}.
		/// </summary>
		public override string SnapshotModel => string.Format("CH4-{0}-{1}", 2, 3);

	
		/// <summary>
		/// Static and readonly, so it is assigned only in the static constructor and shared by
		/// every instance; the readonly modifier does not stop entries from being added to or
		/// removed from the dictionary.
		/// </summary>
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
		private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;
}
}
