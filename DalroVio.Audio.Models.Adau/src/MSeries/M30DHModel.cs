/*
 * Defines a BaseMDHModel variant's ranges: output voltage up to 125 V, peak limiter threshold up
 * to 135 V, current up to 60 A and RMS threshold up to 1500 W. Lookups read the static table first
 * and consult the base class only when the descriptor is not listed.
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
    public class M30DHModel : BaseMDHModel
    {
        /// <summary>
        /// One static table per class, shared by all instances.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new();

        /// <summary>
        /// Executed once before the type is first used; a duplicate descriptor passed to Add would
        /// throw here.
        /// </summary>
        static M30DHModel()
        {
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 60, unitMeasure: UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 125, unitMeasure: UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, minimum: 13, defaultValue: 13, maximum: 1500, smallChange: 1, largeChange: 20, unitMeasure: UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, minimum: 40, defaultValue: 20, maximum: 135, smallChange: 1, largeChange: 5, unitMeasure: UnitMeasure.Volt));
        }

        public override PowerModuleType PowerModule => PowerModuleType.Adau20D800W;

        public M30DHModel(params PresetEntry[] defaultPresets)
            : base(version: "30", defaultPresets)
        {
        }

        /// <summary>
        /// Chains to the params constructor with the presets PresetHelper loads for "M-Series-H".
        /// </summary>
        public M30DHModel() : this(PresetHelper.LoadDefaultPresets("M-Series-H"))
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // A local hit short-circuits the ||, so the base is skipped. On a miss, the base call
            // overwrites the null that TryGetValue left and decides the result.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
