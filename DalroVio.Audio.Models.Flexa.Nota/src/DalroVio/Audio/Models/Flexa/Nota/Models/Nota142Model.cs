/*
 * Describes the hardware model with version "142". It fixes the channel counts at 4 AES67 sources,
 * 4 inputs and 2 outputs, and supplies model-specific limits for state values. Three static tables
 * hold these limits: one keyed by state descriptor, one by state-details enum id, and one by
 * component type plus enum id. Each TryExtractStateDetails override checks its own table first and
 * asks the base class only on a miss, so an entry here takes precedence over the base for the same
 * key.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Nota.Models;

public class Nota142Model : NotaAes67Model
{
    #region constructor

    /// <summary>
    /// Hands the version string "142" to the base class and adds no construction logic of its own.
    /// </summary>
    public Nota142Model() : base("142")
    {
    }

    #endregion

    #region properties

    /// <inheritdoc />
    public override int NumberOfAes67Sources => 4;

    /// <inheritdoc />
    public override int NumberOfInputChannels => 4;

    /// <inheritdoc />
    public override int NumberOfOutputChannels => 2;

    #endregion

    #region overrides

    /// <summary>
    /// Keyed by descriptor instance, so a lookup matches by the dictionary's equality on
    /// StateDescriptor. Only the max mains current descriptor gets a range, in amperes.
    /// </summary>
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new()
    {
        {
            MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance,
                6, 4, 6, 1, 3, UnitMeasure.Ampere)
        },
    };

    /// <summary>
    /// Model-wide thresholds that are not tied to a component type. They cover voltages in volts,
    /// total power in watts and loudspeaker current in amperes.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new()
    {
        {
            StateDetailsMaxSupportedThresholdEnum.TotalInputVoltage,
            new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt)
        },
        {
            StateDetailsMaxSupportedThresholdEnum.MainsVoltage,
            new NumericalChangeableStateDetails(0, 0, 50, 0.1, 1, UnitMeasure.Volt)
        },
        {
            StateDetailsMaxSupportedThresholdEnum.TotalOutputVoltage,
            new NumericalChangeableStateDetails(0, 0, 50, 0.1, 1, UnitMeasure.Volt)
        },
        {
            StateDetailsMaxSupportedThresholdEnum.TotalPower,
            new NumericalChangeableStateDetails(0, 0, 200, 0.1, 1, UnitMeasure.Watt)
        },
        {
            StateDetailsMaxSupportedThresholdEnum.LoudspeakerCurrent,
            new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere)
        },
    };

    /// <summary>
    /// Per-component-type overrides. Only Way has entries here, covering output voltage, output
    /// current and limiter peak level.
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister = new()
    {
        {
            typeof(Way), new Dictionary<Enum, IStateDetails>()
            {
                {
                    BaseSignalOutput.StateDetailsEnum.MaxOutputVoltage, new NumericalChangeableStateDetails(0, 0, 50,
                        0.01, 5, UnitMeasure.Volt)
                },
                {
                    BaseSignalOutput.StateDetailsEnum.OutputVoltage, new NumericalChangeableStateDetails(0, 0, 50, 0.01,
                        5, UnitMeasure.Volt)
                },
                {
                    OutputProcessingLine.StateDetailsEnum.OutputLimiterPeakLev,
                    new NumericalChangeableStateDetails(0, 0, 200, 1,
                        50, UnitMeasure.Watt)
                },
                {
                    BaseSignalOutput.StateDetailsEnum.MaxOutputCurrent, new NumericalChangeableStateDetails(0, 0, 30,
                    0.01, 2, UnitMeasure.Ampere)
                },
                {
                    BaseSignalOutput.StateDetailsEnum.OutputCurrent,
                    new NumericalChangeableStateDetails(0, 0, 30, 0.01, 2,
                        UnitMeasure.Ampere)
                },
            }
        },
    };

    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
    {
        // The short-circuiting || returns on a table hit without consulting the base. On a miss,
        // the base's result and its out value are returned unchanged.
        return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
               base.TryExtractStateDetails(descriptor, out details);
    }

    protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
    {
        // Both the type and the id must match. Any other type, or a Way id missing from the inner
        // table, falls through to the base call, which then overwrites details.
        if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var register) &&
            register.TryGetValue(stateDetailsId, out details))
            return true;

        return base.TryExtractStateDetails(stateDetailsId, forType, out details);
    }

    protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
    {
        // Uses the same local-first, base-on-miss order as the other two overloads.
        return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
               base.TryExtractStateDetails(stateDetailsId, out details);
    }

    #endregion
}
