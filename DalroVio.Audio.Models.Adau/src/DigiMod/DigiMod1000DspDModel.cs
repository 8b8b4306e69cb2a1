using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Adau;

namespace DalroVio.Audio.Models.Adau.DigiMod;

/// <summary>
/// Defines the DigiMod 1000 model
/// </summary>
public class DigiMod1000DspDModel : BaseDigiModDspDModel
{
    /// <summary>
    /// Register for generic details
    /// </summary>
    private readonly static Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

    /// <summary>
    /// Returns the power module associated to this entity
    /// </summary>
    public override PowerModuleType PowerModule { get { return PowerModuleType.DigiMod1000; } }

    /// <summary>
    /// These ranges are checked before the ones in BaseDigiModDspDModel, so the 1000 model sets its
    /// own output and limiter limits.
    /// </summary>
    static DigiMod1000DspDModel()
    {
        m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        // The output readings max out at 28 A for current and 72 V for voltage below, both with
        // the same 3, 3 pair.
        m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3, 3, 28, UnitMeasure.Ampere));

        m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3, 3, 72, UnitMeasure.Volt));

        // The RMS threshold runs from 13 W to 1700 W. In bridge mode it uses the base range, which
        // reaches 3400 W.
        m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13.00, 13.0, 1700, 1, 20, UnitMeasure.Watt));

        // The normal peak range is 20 to 72 V, with a default of 40 V. The bridge peak below goes
        // from 13 V up to 144 V, twice the normal maximum, with the same 40 V default.
        m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40.00, 20.0, 72, 1, 5, UnitMeasure.Volt));

        m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40.00, 13.0, 144, 1, 20, UnitMeasure.Volt));
    }

    #region CTOR
    /// <summary>
    /// Instantiates the DigiMod1000DspD model
    /// </summary>
    /// <param name="defaultPresets"></param>
    public DigiMod1000DspDModel(params PresetEntry[] defaultPresets)
        : base("1000 DSP-D", defaultPresets)
    {
    }
    /// <summary>
    /// Instantiates a DigiModDspD with the defaultPresets
    /// </summary>
    public DigiMod1000DspDModel()
        : base("1000 DSP-D", PresetHelper.LoadDefaultPresets("DigiModDspD", "1000"))
    {
    }
    #endregion

    /// <summary>
    /// Gets the device <see cref="DalroVio.Entities.Models.IModel.Name"/>.</summary>
    public override string Name { get { return "DigiMod 1000 DSP-D"; } }

    /// <summary>
    /// Provides the state details from the target descriptor
    /// </summary>
    /// <param name="descriptor">the Out state descriptor</param>
    /// <param name="details">the details associated to the target Out state descriptor</param>
    /// <returns><c>true</c> if the Out's detail exists otherwise <c>false</c></returns>
    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
    {
        // Descriptors registered here shadow the same descriptors in the base class. Others, such
        // as the RMS bridge threshold, come from BaseDigiModDspDModel.
        return m_StateDetailsRegister.TryGetValue(descriptor, out details)
            || base.TryExtractStateDetails(descriptor, out details);
    }
}
