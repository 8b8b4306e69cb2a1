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
    /// <summary>
    /// Limits for the "30" model on the non-H base, identical to the H variant.
    /// </summary>
    public class M30DModel : BaseMDModel
    {
        /// <summary>
        /// Shared register, populated once per type.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new();

        static M30DModel()
        {
            // Add throws on a duplicate descriptor.
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, minimumValue: 3, defaultValue: 3, maximumValue: 60, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, minimumValue: 3, defaultValue: 3, maximumValue: 125, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, minimumValue: 13, defaultValue: 13, maximumValue: 1500, incrementStep: 1, stepWhileControllingByKnobs: 20, UnitMeasure.Watt));
            // The knob step is 5 V, so 40 to 135 V takes 19 knob steps.
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, minimumValue: 40, defaultValue: 20, maximumValue: 135, incrementStep: 1, stepWhileControllingByKnobs: 5, UnitMeasure.Volt));
        }

        public override PowerModuleType PowerModule => PowerModuleType.Adau20D800W;

        /// <summary>
        /// There is no parameterless constructor, so presets must be supplied.
        /// </summary>
        public M30DModel(params PresetEntry[] defaultPresets)
            : base(modelType: "30", defaultPresets)
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // Local limits override the base class values.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
