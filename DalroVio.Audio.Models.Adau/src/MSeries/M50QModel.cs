/*
 * Model for the 50 variant of the M-Series line, built on BaseMQModel. It uses the same power
 * module and the same four state-detail entries as M50QHModel. TryExtractStateDetails checks the
 * static register first and defers anything else to the base model.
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

public class M50QModel : BaseMQModel
{
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

    static M50QModel()
    {
        m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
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

    /// <summary>
    /// This is the only constructor. Calling it with no arguments yields an empty params array, so
    /// the model starts without default presets, unlike M50QHModel's parameterless constructor,
    /// which loads them.
    /// </summary>
    public M50QModel(params PresetEntry[] defaultPresets)
        : base("50", defaultPresets)
    {
    }

    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
    {
        // For example, OutputVoltageStateDescriptor is answered from the register. A descriptor
        // absent from it is looked up by BaseMQModel instead.
        return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
               base.TryExtractStateDetails(descriptor, out details);
    }
}
