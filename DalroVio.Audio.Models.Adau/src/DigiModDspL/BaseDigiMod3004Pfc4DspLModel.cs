/*
 * Supplies a model for the DigiMod 3004 PFC4 DSP-L power module. A static register maps six state
 * descriptors to fixed numeric details and is filled once, before any instance exists.
 * TryExtractStateDetails checks that register first and falls back to the base lookup only when
 * the descriptor is absent, so these entries override any the base class gives for the same
 * descriptor. Both constructors pass the same short name to the base class, with either
 * caller-supplied presets or loaded defaults.
 */
using System.Collections.Generic;
using DalroVio.Adau;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.DigiModDspL
{
    public abstract class BaseDigiMod3004Pfc4DspLModel : BaseDigiModDspLModel
    {
        /// <summary>
        /// Shared by every instance of every subclass and only read after the static constructor
        /// finishes.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        public override PowerModuleType PowerModule => PowerModuleType.DigiMod_3004_PFC4_DSP_L;

        static BaseDigiMod3004Pfc4DspLModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

            // Dictionary.Add throws on a duplicate key, so each descriptor may appear only once
            // here, or type initialization fails.
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3.0, 3.0, 54.0, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3.0, 3.0, 140.0, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13.0, 13.0, 1200.0, 1.0, 20.0, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(RMSLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance,13.0, 13.0, 4800.0, 1.0, 20.0, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40.0, 20.0, 140.0, 1.0, 5.0, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40.0, 20.0, 280.0, 1.0, 20.0, UnitMeasure.Volt));
        }

        protected BaseDigiMod3004Pfc4DspLModel(params PresetEntry[] defaultPresets)
            : base("3004 PFC4 DSP-L", defaultPresets)
        {
        }

        /// <summary>
        /// Used when no presets are given; the defaults come from PresetHelper.
        /// </summary>
        protected BaseDigiMod3004Pfc4DspLModel()
            : base("3004 PFC4 DSP-L", PresetHelper.LoadDefaultPresets("DspLite", "Digimod-DSPL"))
        {
        }

        public override string Name => "DigiMod 3004 PFC4 DSP-L";

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits, so the base lookup runs only on a miss, and it then
            // overwrites the default that TryGetValue left in details.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}
