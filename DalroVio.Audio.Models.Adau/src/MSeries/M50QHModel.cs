/*
 * Model for the 50 variant of the M-Series H line, built on BaseMQHModel with the 50 Q universal
 * power module. Its static register supplies output current and voltage details, plus RMS and peak
 * limiter thresholds. TryExtractStateDetails checks that register before the base model. The
 * parameterless constructor loads default presets from the M-Series-H folder, passing an empty
 * second argument.
 */
using System.Collections.Generic;
using DalroVio.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.MSeries;

public class M50QHModel : BaseMQHModel
{
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

    static M50QHModel()
    {
        m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
        // Output current and voltage use plain NumericalStateDetails. The two limiter thresholds
        // below use NumericalChangeableStateDetails, in watts for RMS and in volts for peak.
        m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3.0, 3.0, 60.0, UnitMeasure.Ampere));
        m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3.0, 3.0, 125.0, UnitMeasure.Volt));
        m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13.0, 13.0, 1500.0, 1.0, 20.0, UnitMeasure.Watt));
        m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40.0, 20.0, 135.0, 1.0, 5.0, UnitMeasure.Volt));
    }

    public override PowerModuleType PowerModule
    {
        get
        {
            return PowerModuleType.M_SERIES_50_Q_UNIVERSAL;
        }
    }

    public M50QHModel(params PresetEntry[] defaultPresets)
        : base("50", defaultPresets)
    {
    }

    public M50QHModel()
        : this(PresetHelper.LoadDefaultPresets("M-Series-H", ""))
    {
    }

    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
    {
        // A descriptor registered here shadows any base entry for it. All other descriptors fall
        // through to BaseMQHModel.
        return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
               base.TryExtractStateDetails(descriptor, out details);
    }
}
