/*
 * Holds the K6 variant's state details in a static dictionary that the static constructor fills
 * once for all instances. Lookups check this dictionary first and use the base model's details
 * only when the descriptor is absent.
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
	public class K6DSPModel : BaseKDSPModel
	{
		/// <summary>
		/// Keyed by the descriptors' Instance singletons, so lookups must pass those same objects
		/// unless StateDescriptor defines its own equality.
		/// </summary>
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

		static K6DSPModel()
		{
			m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
			m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 153, 40, 153, 1, 10, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 153, 10, 153, 1, 5, UnitMeasure.Volt));

			// The output current and output voltage entries here pass 0.82 and 1.04 in the
			// argument position where the K3 entries pass 1.
			m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 125, 0.82, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 161, 1.04, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 127));
		}

		public K6DSPModel()
			: base("6")
		{
		}

		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// A hit returns at once; only a miss reaches the base implementation.
			return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
		}
	}
}
