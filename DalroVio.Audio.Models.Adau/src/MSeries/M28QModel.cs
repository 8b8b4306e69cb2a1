/*
 * Supplies the output current, output voltage and limiter threshold ranges for a BaseMQModel
 * variant that reports the Adau14D400W power module. TryExtractStateDetails looks in the static
 * table first, so its four entries take precedence over the base class.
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
    public class M28QModel : BaseMQModel
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new();

        /// <summary>
        /// Type initializer that runs once before the first use of M28QModel. Add rejects duplicate
        /// keys, so each descriptor is listed once.
        /// </summary>
        static M28QModel()
        {
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 60, unitMeasure: UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 85, unitMeasure: UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, minimum: 13, defaultValue: 13, maximum: 1500, smallChange: 1, largeChange: 20, unitMeasure: UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, minimum: 40, defaultValue: 20, maximum: 85, smallChange: 1, largeChange: 5, unitMeasure: UnitMeasure.Volt));
        }

        public override PowerModuleType PowerModule => PowerModuleType.Adau14D400W;

        /// <summary>
        /// The presets must be given by the caller; they are forwarded together with version "28".
        /// </summary>
        public M28QModel(params PresetEntry[] defaultPresets)
            : base(version: "28", defaultPresets)
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // For example, PeakLimiterThreshold is answered here with an upper bound of 85 V. Only
            // descriptors absent from the table reach the base method, which then sets details.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
