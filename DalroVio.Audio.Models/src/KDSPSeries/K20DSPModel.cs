/*
 * Gives the KDSP model created with "20" its own state details for the same six descriptors as the
 * "10" model, but with different numeric limits and conversion factors. One static dictionary,
 * built once for the type, is checked first; descriptors it lacks are resolved by the base model.
 */
using System.Collections.Generic;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

using DalroVio.Audio.Components.Details;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class K20DSPModel : BaseKDSPModel
    {
        static K20DSPModel()
        {
            // Built inside the static constructor, so the table exists before the first instance
            // or lookup. A duplicate key here would make Dictionary.Add throw and break type
            // initialization.
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 225, 40, 225, 1, 10, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 225, 10, 225, 1, 5, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 124));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 225, 1, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 125, 1, UnitMeasure.Ampere));
        }

        public K20DSPModel()
            : base("20")
        {
        }

        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // A local hit returns true at once with details set. Otherwise the base call
            // overwrites details, and its return value is the answer.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
