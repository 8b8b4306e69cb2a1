/*
 * Supplies state details for the "8K" variant by checking two static lookup tables before
 * deferring to Nova8LAes67BasedModel. Each overload that has a table returns a local hit directly
 * and calls the base only on a miss. This class has no descriptor-keyed table and does not
 * override the descriptor overload, so that lookup comes entirely from the base. The entries use
 * the same keys as the 4K model, but the watt entries use 2000 and the ampere entries 48.
 */
namespace DalroVio.Audio.Models.Flexa.Nova._8LSeries.Aes67;

using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using Enums;
using Globalization;

/// <summary>
/// Nova 8L 8K AES67 model.
/// </summary>
public class Nova8L8KAes67Model : Nova8LAes67BasedModel
{
    /// <summary>
    /// Overrides apply only when forType is exactly typeof(Way), since Type keys compare by
    /// identity. Boxed enum keys compare by enum type and value, so same-valued members of
    /// different enums do not collide.
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister = new()
    {
        {
            typeof(Way),
            new()
            {
                {
                    Way.StateDetailsEnum.ClipLimitFullBridge,
                    new NumericalChangeableStateDetails(
                        default,
                        default,
                        160,
                        0.01,
                        5,
                        UnitMeasure.Volt)
                },
                {
                    Way.StateDetailsEnum.ClipThresholdFullBridge,
                    new NumericalChangeableStateDetails(
                        default,
                        default,
                        160,
                        0.01,
                        5,
                        UnitMeasure.Volt)
                },
                {
                    OutputProcessingLine.StateDetailsEnum.RmsLimitFullBridgeWatt,
                    new NumericalChangeableStateDetails(
                        default,
                        default,
                        2000,
                        1,
                        50,
                        UnitMeasure.Watt)
                },
                {
                    Way.StateDetailsEnum.ClipLimitSingleEnded,
                    new NumericalChangeableStateDetails(
                        default,
                        default,
                        48,
                        0.01,
                        2,
                        UnitMeasure.Ampere)
                },
                {
                    Way.StateDetailsEnum.ClipThresholdSingleEnded,
                    new NumericalChangeableStateDetails(
                        default,
                        default,
                        48,
                        0.01,
                        2,
                        UnitMeasure.Ampere)
                }
            }
        }
    };

    /// <summary>
    /// Type-independent table for the two-argument overload. Only
    /// StateDetailsMaxSupportedThresholdEnum members can match, so other enum ids always fall
    /// through to the base.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new()
    {
        {
            StateDetailsMaxSupportedThresholdEnum.HotStartVoltageThreshold,
            new NumericalChangeableStateDetails(
                default,
                default,
                160,
                0.1d,
                1,
                UnitMeasure.Volt)
        },
        {
            StateDetailsMaxSupportedThresholdEnum.MaxMainsVoltageThreshold,
            new NumericalChangeableStateDetails(
                default,
                default,
                160,
                0.1d,
                1,
                UnitMeasure.Volt)
        },
        {
            StateDetailsMaxSupportedThresholdEnum.WarningAmbientTempThreshold,
            new NumericalChangeableStateDetails(
                default,
                default,
                160,
                0.1d,
                1,
                UnitMeasure.Volt)
        },
        {
            StateDetailsMaxSupportedThresholdEnum.WarningChassisLightLoadThreshold,
            new NumericalChangeableStateDetails(
                default,
                default,
                2000,
                0.1d,
                1,
                UnitMeasure.Watt)
        },
        {
            StateDetailsMaxSupportedThresholdEnum.WarningChassisLoadThreshold,
            new NumericalChangeableStateDetails(
                default,
                default,
                48,
                0.1d,
                1,
                UnitMeasure.Ampere)
        }
    };

    /// <summary>
    /// Ctor.
    /// </summary>
    public Nova8L8KAes67Model()
        : base("8K") { }

    /// <inheritdoc />
    protected override bool TryExtractStateDetails(
        Enum stateDetailsId,
        Type forType,
        out IStateDetails details)
    {
        // Both lookups must hit to use the local entry. A null forType throws
        // ArgumentNullException from the outer TryGetValue, and a null stateDetailsId throws only
        // when forType is Way.
        if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var forTypeStateDetails)
            && forTypeStateDetails.TryGetValue(stateDetailsId, out details))
        {
            // A hit skips the base entirely. For example, RmsLimitFullBridgeWatt with typeof(Way)
            // yields the entry built from 2000, 1 and 50 in watts.
            return true;
        }

        // The failed inner lookup may have left details null, but the base call assigns it again
        // before returning.
        return base.TryExtractStateDetails(stateDetailsId, forType, out details);
    }

    /// <inheritdoc />
    protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
    {
        // The local table is checked first, so a hit here hides any base entry for the same id. A
        // null stateDetailsId throws before the base is reached.
        return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
               || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}
