/*
 * Common base for the MiniMod 4 DSP-L speaker and amplifier models. It sets the version "4-DSP-L",
 * a line-level power module, a fixed display name, and default presets loaded from the DspLite
 * folder under MiniMod4DSP-L. Its static register adds output current and voltage, plus normal and
 * bridged limiter thresholds. Lookups check this register first, then BaseMiniModModel's register,
 * then the Adau base.
 */
using System.Collections.Generic;
using DalroVio.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.MiniMod;

public abstract class BaseMiniMod4DspL : BaseMiniModModel
{
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

    public override PowerModuleType PowerModule
    {
        get
        {
            return PowerModuleType.MiniMod4DSP_LITE_LINE_LEVEL;
        }
    }

    static BaseMiniMod4DspL()
    {
        m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
        m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3.0, 3.0, 12.0, UnitMeasure.Ampere));
        m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3.0, 3.0, 38.0, UnitMeasure.Volt));
        m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13.0, 13.0, 100.0, 1.0, 20.0, UnitMeasure.Watt));
        // Shadows the bridged RMS entry in BaseMiniModModel. For these models, the details built
        // here, with 400.0 where the parent has 200.0, are the ones returned.
        m_StateDetailsRegister.Add(RMSLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13.0, 13.0, 400.0, 1.0, 20.0, UnitMeasure.Watt));
        m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 38.0, 15.0, 38.0, 1.0, 5.0, UnitMeasure.Volt));
        m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40.0, 15.0, 76.0, 1.0, 20.0, UnitMeasure.Volt));
    }

    protected BaseMiniMod4DspL(params PresetEntry[] defaultPresets)
        : base("4-DSP-L", defaultPresets)
    {
    }

    /// <summary>
    /// The parameterless constructors of both subclasses reach this one, so those models get the
    /// DspLite presets. The folder name matches MiniModModelFamily.PresetFolder.
    /// </summary>
    protected BaseMiniMod4DspL()
        : this(PresetHelper.LoadDefaultPresets("DspLite", "MiniMod4DSP-L"))
    {
    }

    public override string Name
    {
        get
        {
            // Replaces the parent's "MiniMod " + base.Name result with a fixed string.
            return "MiniMod 4 DSP-L";
        }
    }

    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
    {
        return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
               base.TryExtractStateDetails(descriptor, out details);
    }
}
