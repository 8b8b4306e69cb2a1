/*
 * Gives the model built with the string "8" a static table of five state details, consulted before
 * BaseKModel when a descriptor's details are requested. The static constructor fills the table
 * once, and it is then shared by all K8Model instances.
 */
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.KSeries
{
    public class K8Model : BaseKModel
    {
        /// <summary>
        /// Keyed by each descriptor's singleton Instance. Only the static constructor writes to it.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static K8Model()
        {
            // These entries differ from K6Model only in the numbers of the output-voltage entries:
            // 169 in place of 153, and 1.02 in place of 1.01. Adding any descriptor twice would
            // throw ArgumentException and fail type initialization.
            m_StateDetailsRegister = new System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 169, 40.0, 169, 1, 10.0, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15.0, 32, 1, 5.0, Globalization.UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new Audio.Components.Details.DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 128));
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0.0, 0.0, 125.0, 0.82, Globalization.UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0.0, 0.0, 169.0, 1.02, Globalization.UnitMeasure.Volt));
        }

        /// <summary>
        /// The string "8" is passed unchanged to BaseKModel.
        /// </summary>
        public K8Model() : base("8")
        { }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The local table wins over the base. The base call runs only on a miss, and it
            // replaces the null that TryGetValue left in details.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
