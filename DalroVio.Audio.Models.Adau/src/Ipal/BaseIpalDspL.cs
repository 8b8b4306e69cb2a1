using System.Collections.Generic;

using DalroVio.Globalization;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;

using DalroVio.Adau;

namespace DalroVio.Audio.Models.Adau.Ipal;

/// <summary>
/// Defines the Ipal-DSP_L
/// </summary>
public abstract class BaseIpalDspL : BaseIpalModel
{
    /// <summary>
    /// Returns the power module associated to this entity
    /// </summary>
    public override PowerModuleType PowerModule { get { return PowerModuleType.IpalDspL; } }

    /// <summary>
    /// Gets the device <see cref="DalroVio.Entities.Models.IModel.Name"/>.</summary>
    public override string Name { get { return "IpalMod DSP-L"; } }

    /// <summary>
    /// Register for generic details
    /// </summary>
    private readonly static Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;


    /// <summary>
    /// The static register is built once per type, before first use, and is shared by every DSP-L
    /// model, both the speaker and the amplifier variant.
    /// </summary>
    static BaseIpalDspL()
    {
        m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        // The numerical details take the descriptor and then the same 3, 3 pair on both readings.
        // Only the last number and the unit differ: 100 A for current here, and 200 V for voltage
        // below.
        m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3, 3, 100, UnitMeasure.Ampere));

        m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3, 3, 200, UnitMeasure.Volt));

        // The RMS threshold runs from 13 W up to 2500 W with a step of 1 and a default of 13. The
        // bridge threshold below uses the very same range.
        m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13.00, 13.0, 2500, 1, 20, UnitMeasure.Watt));

        m_StateDetailsRegister.Add(RMSLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13.00, 13.0, 2500, 1, 20, UnitMeasure.Watt));

        // The peak limiter thresholds differ from each other. Normal mode defaults to 20 V and
        // bridge mode to 40 V, both within 15 to 200 V, with a last argument of 5 for normal mode
        // and 20 for bridge mode.
        m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 20.00, 15.0, 200, 1, 5, UnitMeasure.Volt));

        m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40.00, 15.0, 200, 1, 20, UnitMeasure.Volt));
    }

    #region CTOR
    /// <summary>
    /// Instantiates the Ipal DSP_L model
    /// </summary>
    /// <param name="defaultPresets"></param>
    protected BaseIpalDspL(params PresetEntry[] defaultPresets)
        : base("DSP-L", defaultPresets)
    {
    }
    /// <summary>
    /// Instantiates a Ipal with the defaultPresets
    /// </summary>
    protected BaseIpalDspL()
        : base("DSP-L", PresetHelper.LoadDefaultPresets("DspLite", "IpalDSP-L"))
    {
    }
    #endregion

    /// <summary>
    /// Provides the state details from the target descriptor
    /// </summary>
    /// <param name="descriptor">the Out state descriptor</param>
    /// <param name="details">the details associated to the target Out state descriptor</param>
    /// <returns><c>true</c> if the Out's detail exists otherwise <c>false</c></returns>
    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
    {
        // Entries in this register win over the base model. A descriptor missing here falls
        // through to the base lookup, which sets details again.
        return m_StateDetailsRegister.TryGetValue(descriptor, out details)
           || base.TryExtractStateDetails(descriptor, out details);
    }
}
