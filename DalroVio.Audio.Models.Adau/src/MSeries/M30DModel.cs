/*
 * Sets a BaseMDModel variant's ranges: output voltage up to 125 V, peak limiter threshold up to
 * 135 V, current up to 60 A and RMS threshold up to 1500 W. TryExtractStateDetails checks the
 * static table before the base class, so these entries override any base definition.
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
    public class M30DModel : BaseMDModel
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new();

        /// <summary>
        /// Fills the shared table once, before the first use of the type. Add throws on a repeated
        /// key, so each descriptor is registered once.
        /// </summary>
        static M30DModel()
        {
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 60, unitMeasure: UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 125, unitMeasure: UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, minimum: 13, defaultValue: 13, maximum: 1500, smallChange: 1, largeChange: 20, unitMeasure: UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, minimum: 40, defaultValue: 20, maximum: 135, smallChange: 1, largeChange: 5, unitMeasure: UnitMeasure.Volt));
        }

        public override PowerModuleType PowerModule => PowerModuleType.Adau20D800W;

        /// <summary>
        /// Callers provide the presets; version "30" is passed with them to the base constructor.
        /// </summary>
        public M30DModel(params PresetEntry[] defaultPresets)
            : base(version: "30", defaultPresets)
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // Example: OutputVoltage returns true here with a 3–125 V range and never reaches the
            // base; any other descriptor is resolved by BaseMDModel.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
