/*
 * Gives the model built with the string "3" its own static table of state details and looks
 * descriptors up there before falling back to BaseKModel. The static constructor fills the table
 * once, and all K3Model instances then read it.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using System;

namespace DalroVio.Audio.Models.KSeries
{
    [Serializable]
    public class K3Model : BaseKModel
    {
        /// <summary>
        /// Holds five entries, keyed by the singleton Instance of each descriptor. Only the static
        /// constructor writes to it.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static K3Model()
        {
            // The order of the Add calls differs from sibling models, which has no effect here
            // because lookups go by key. Adding a descriptor twice would throw ArgumentException
            // and fail the type initializer.
            m_StateDetailsRegister = new System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 165, 40.0, 165, 1, 10.0, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 16, 8.0, 16, 1, 4.0, Globalization.UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0.0, 0.0, 102.0, 1, Globalization.UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0.0, 0.0, 165.0, 1.2, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new Audio.Components.Details.DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 124));
        }

        /// <summary>
        /// The string "3" is passed unchanged to BaseKModel.
        /// </summary>
        public K3Model() : base("3")
        { }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Entries in this table win over the base. The base is asked only after TryGetValue
            // misses, and it then overwrites the null that the miss left in details.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
