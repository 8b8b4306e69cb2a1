/*
 * Sets one amplifier model's ranges for output current, output voltage and the RMS and peak
 * limiter thresholds, on top of BaseMDHModel. A static table is filled once, and
 * TryExtractStateDetails reads it first, asking the base class only about descriptors the table
 * lacks.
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
    public class M14DHModel : BaseMDHModel
    {
        /// <summary>
        /// Shared by all instances and written only by the static constructor, so it does not
        /// change after type initialization.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new();

        /// <summary>
        /// Runs once, before the type is first used; Dictionary.Add throws on a repeated key, so
        /// each descriptor can be registered only once here.
        /// </summary>
        static M14DHModel()
        {
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 60, unitMeasure: UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, minimum: 3, defaultValue: 3, maximum: 85, unitMeasure: UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, minimum: 13, defaultValue: 13, maximum: 1500, smallChange: 1, largeChange: 20, unitMeasure: UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, minimum: 40, defaultValue: 20, maximum: 85, smallChange: 1, largeChange: 5, unitMeasure: UnitMeasure.Volt));
        }

        public override PowerModuleType PowerModule => PowerModuleType.Adau14D400W;

        public M14DHModel(params PresetEntry[] defaultPresets)
            : base(version: "14", defaultPresets)
        {
        }

        /// <summary>
        /// Chains to the params constructor, passing the presets that PresetHelper loads for
        /// "M-Series-H" as the default set.
        /// </summary>
        public M14DHModel() : this(PresetHelper.LoadDefaultPresets("M-Series-H"))
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // The || short-circuits: a hit in the local table returns true without calling the
            // base. On a miss, the base call overwrites details and decides the result.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

    }
}
