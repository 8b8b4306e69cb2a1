/*
 * Defines the state ranges of a BaseMDHModel variant: output voltage up to 110 V, peak limiter
 * threshold up to 116 V, current up to 60 A and RMS threshold up to 1500 W. Lookups check this
 * class's static table first and fall back to the base class for any other descriptor.
 */
using System.Collections.Generic;
using DalroVio.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.MSeries
{
    public class M20DHModel : BaseMDHModel
    {
        /// <summary>
        /// One table per class, built once and shared by every instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new();

        /// <summary>
        /// Fills the table before any instance exists; adding the same descriptor twice would throw
        /// at type initialization.
        /// </summary>
        static M20DHModel()
        {
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 60, unitMeasure: UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 110, unitMeasure: UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, minimum: 13, defaultValue: 13, maximum: 1500, smallChange: 1, largeChange: 20, unitMeasure: UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, minimum: 40, defaultValue: 20, maximum: 116, smallChange: 1, largeChange: 5, unitMeasure: UnitMeasure.Volt));
        }

        public override PowerModuleType PowerModule => PowerModuleType.Adau20D800W;

        public M20DHModel(params PresetEntry[] defaultPresets)
            : base(version: "20", defaultPresets)
        {
        }

        /// <summary>
        /// Chains to the params constructor with the "M-Series-H" preset set from PresetHelper.
        /// </summary>
        public M20DHModel() : this(PresetHelper.LoadDefaultPresets("M-Series-H"))
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // The base method is called only when the table lacks the descriptor. Its out value
            // then replaces the null that the failed TryGetValue left in details.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
