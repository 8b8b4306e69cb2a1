/*
 * Supplies the model built with the string "2" with its own table of state details, keyed by state
 * descriptor, and answers detail lookups from that table before deferring to BaseKModel. The table
 * is static, so the static constructor fills it once before the first K2Model is used, and every
 * instance then shares it unchanged.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using System;

namespace DalroVio.Audio.Models.KSeries
{
    [Serializable]
    public class K2Model : BaseKModel
    {
        /// <summary>
        /// Keyed by each descriptor's singleton Instance. It holds five entries, and nothing writes
        /// to it after the static constructor finishes.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static K2Model()
        {
            // Add throws ArgumentException on a repeated key, so each descriptor may appear only
            // once. A duplicate would make the type initializer fail and leave K2Model unusable.
            m_StateDetailsRegister = new System.Collections.Generic.Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 140, 40.0, 140, 1, 10.0, Globalization.UnitMeasure.Volt));
            m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 16, 8.0, 16, 1, 4.0, Globalization.UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new Audio.Components.Details.DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 122));
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0.0, 0.0, 102.0, 1, Globalization.UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0.0, 0.0, 145.0, 1.17, Globalization.UnitMeasure.Volt));
        }

        public K2Model() : base("2")
        { }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The short-circuit || calls the base only when this table has no entry. On a miss,
            // TryGetValue has left details null and the base call overwrites it. A descriptor
            // listed here therefore hides any entry the base holds for the same descriptor.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
