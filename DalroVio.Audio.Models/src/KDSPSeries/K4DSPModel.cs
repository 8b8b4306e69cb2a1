/*
 * Registers the K4 variant's state details in a static table that is built once and shared by
 * every instance. Lookups are answered from that table before falling back to the base model.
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
	public class K4DSPModel : BaseKDSPModel
	{
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

		static K4DSPModel()
		{
			m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
			m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 125d, 40d, 125d, 1d, 10d, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 125, 10, 125, 1, 5, UnitMeasure.Volt));
			// This table has no output current or output voltage entries, unlike the K3, K6 and K8
			// tables, so those descriptors resolve only through the base lookup.
			m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 128));
		}

		public K4DSPModel()
			: base("4")
		{
		}
		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// The base is consulted only when this table has no entry for the descriptor.
			return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
		}
	}
}
