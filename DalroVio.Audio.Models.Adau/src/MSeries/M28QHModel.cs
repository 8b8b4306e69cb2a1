/*
 * Gives a BaseMQHModel variant its own ranges for output current, output voltage and both limiter
 * thresholds, and reports the Adau14D400W power module. The static table is filled once;
 * TryExtractStateDetails answers from it first and falls back to the base class only for
 * descriptors it does not hold.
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
    public class M28QHModel : BaseMQHModel
    {
        /// <summary>
        /// Filled only by the static constructor and shared by every instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new();

        /// <summary>
        /// Runs once per type, before first use. A second Add of the same descriptor would throw
        /// and abort type initialization.
        /// </summary>
        static M28QHModel()
        {
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 60, unitMeasure: UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 85, unitMeasure: UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, minimum: 13, defaultValue: 13, maximum: 1500, smallChange: 1, largeChange: 20, unitMeasure: UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, minimum: 40, defaultValue: 20, maximum: 85, smallChange: 1, largeChange: 5, unitMeasure: UnitMeasure.Volt));
        }

        public override PowerModuleType PowerModule => PowerModuleType.Adau14D400W;
        
        public M28QHModel(params PresetEntry[] defaultPresets)
            : base(version: "28", defaultPresets)
        {
        }

        /// <summary>
        /// Uses the "M-Series-H" presets from PresetHelper as the default set.
        /// </summary>
        public M28QHModel() : this(PresetHelper.LoadDefaultPresets("M-Series-H"))
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // With ||, a local hit returns true and skips the base call. On a miss, the base call
            // sets details and decides the return value.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

    }
}
