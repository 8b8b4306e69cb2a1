/*
 * Describes the KDSP model created with "10", supplying its own state details for six state
 * descriptors on top of those the base model provides. A static constructor fills one dictionary
 * shared by all instances, and TryExtractStateDetails looks a descriptor up there before turning
 * to the base class.
 */
using System.Collections.Generic;

using DalroVio.Entities.Components;
using DalroVio.Globalization;

using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Details;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class K10DSPModel : BaseKDSPModel
    {
        static K10DSPModel()
        {
            // The static constructor runs before any instance exists or the register is read, so
            // the dictionary is filled whenever it is used. Add throws on a repeated descriptor,
            // which would make type initialization fail.
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 200, 40, 200, 1, 10, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 200, 10, 200, 1, 5, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 125, 0.84, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 127));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 190, 0.91, UnitMeasure.Volt));
        }

        public K10DSPModel()
            : base("10")
        {
        }

        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Because || short-circuits, a descriptor found here hides any base entry. The base is
            // asked only on a miss, and its result and out value then decide.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
