/*
 * Gives the model built with the string "4" a static table of state details that takes precedence
 * over BaseKModel's. The table lists only three descriptors, so lookups for any other descriptor
 * go on to the base class.
 */
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.KSeries
{
    public class K4Model : BaseKModel
    {
        /// <summary>
        /// Shared by all K4Model instances and filled once by the static constructor.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static K4Model()
        {
            // OutputCurrentStateDescriptor and OutputVoltageStateDescriptor are not added here.
            // Requests for them are answered by the base class, if it has an entry.
            m_StateDetailsRegister = new System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 125, 40.0, 125, 1, 10.0, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15.0, 32, 1, 5.0, Globalization.UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new Audio.Components.Details.DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 128));
        }

        public K4Model() : base("4")
        { }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The base is consulted only when this table misses, because || stops at the first
            // true result.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
