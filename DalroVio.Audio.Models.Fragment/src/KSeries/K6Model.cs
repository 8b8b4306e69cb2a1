/*
 * Gives the model built with the string "6" a static table of five state details and answers
 * lookups from it first, passing misses to BaseKModel. The static constructor runs once before
 * first use, so every K6Model instance reads the same table.
 */
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.KSeries
{
    public class K6Model : BaseKModel
    {
        /// <summary>
        /// Keyed by the singleton Instance of each descriptor. Nothing adds to or removes from it
        /// after type initialization.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static K6Model()
        {
            // Each Add must use a distinct descriptor. A repeat throws ArgumentException inside
            // the static constructor, and every later use of K6Model then fails with
            // TypeInitializationException.
            m_StateDetailsRegister = new System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 153, 40.0, 153, 1, 10.0, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15.0, 32, 1, 5.0, Globalization.UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new Audio.Components.Details.DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 128));
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0.0, 0.0, 125.0, 0.82, Globalization.UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0.0, 0.0, 153.0, 1.01, Globalization.UnitMeasure.Volt));
        }

        /// <summary>
        /// The string "6" goes unchanged to BaseKModel.
        /// </summary>
        public K6Model() : base("6")
        { }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // A hit returns true without calling the base. On a miss, details is first set to null
            // by TryGetValue and then overwritten by the base call, whose result becomes the
            // return value.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
