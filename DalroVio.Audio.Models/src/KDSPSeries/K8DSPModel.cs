/*
 * Defines the K8 variant's state details in a static table that is built once in the static
 * constructor and shared across instances. That table answers descriptor lookups before the base
 * model is asked.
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
	public class K8DSPModel : BaseKDSPModel
	{
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

		static K8DSPModel()
		{
			// Runs before the type is first used. If any Add throws, for example on a duplicate
			// descriptor, the type fails to initialize and every later use of it throws
			// TypeInitializationException.
			m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
			m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 169, 40, 169, 1, 10, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 169, 10, 169, 1, 5, UnitMeasure.Volt));

			m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 125, 0.82, UnitMeasure.Ampere));
			// The conversion-factor arguments match the K6 table. The remaining differences from
			// K6 are 169 and 180 here where K6 has 153 and 161.
			m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 180, 1.04, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 127));
		}

		public K8DSPModel()
			: base("8")
		{
		}
		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// Local entries take precedence, and the base lookup runs only on a miss.
			return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
		}
	}
}
