/*
 * Gives the K3 variant its own state details on top of those from the base model. A static
 * dictionary, filled once in the static constructor and shared by all instances, maps descriptor
 * singletons to detail objects. TryExtractStateDetails reads that dictionary first and defers to
 * the base class on a miss.
 */
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KDSPSeries
{
	public class K3DSPModel : BaseKDSPModel
	{
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

		static K3DSPModel()
		{
			m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
			// Add throws on a duplicate key, so each descriptor may be registered only once.
			m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 165d, 40d, 165d, 1d, 10d, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 16, 8, 16, 1, 4, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 165d, 10, 165, 1, 5, UnitMeasure.Volt));

			m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 102, 1, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 165, 1, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 106));
		}

		public K3DSPModel()
			: base("3")
		{
		}

		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// The || short-circuits: a hit returns true without asking the base, so these entries
			// win over base entries for the same descriptor. On a miss, TryGetValue leaves details
			// null before the base lookup fills it.
			return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
		}
	}
}
