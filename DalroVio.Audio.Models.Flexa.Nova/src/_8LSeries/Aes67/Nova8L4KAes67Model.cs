/*
 * Supplies state details for the "4K" variant by checking three static lookup tables before
 * deferring to Nova8LAes67BasedModel. Each TryExtractStateDetails overload checks its own table
 * first and calls the matching base overload only on a miss. As a result, an entry here wins over
 * whatever the base would return for the same key. The tables are static, shared by every
 * instance, built once when the type is first used, and only read in this class.
 */
namespace DalroVio.Audio.Models.Flexa.Nova._8LSeries.Aes67;

using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using Enums;
using Globalization;

/// <summary>
/// Nova 8L 4K AES67 model.
/// </summary>
public class Nova8L4KAes67Model : Nova8LAes67BasedModel
{
    /// <summary>
    /// Keyed by descriptor object, so a match depends on StateDescriptor's equality with
    /// MaxMainsCurrentStateDescriptor.Instance. Only the descriptor-based overload consults this
    /// single entry.
    /// </summary>
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new()
    {
        {
            MaxMainsCurrentStateDescriptor.Instance,
            new NumericalChangeableStateDetails(
                MaxMainsCurrentStateDescriptor.Instance,
                11,
                4,
                11,
                1,
                3,
                UnitMeasure.Ampere)
        }
    };

    /// <summary>
    /// The outer key is a component type and the inner key an enum id. Inner entries are reached
    /// only when the caller passes exactly typeof(Way), because Type keys compare by identity and
    /// ignore base or derived types. Enum keys are boxed, and Enum equality compares both enum type
    /// and value, so members of different enums with equal underlying numbers stay distinct.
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
                        1000,
                        1,
                        50,
                        UnitMeasure.Watt)
                },
                {
                    Way.StateDetailsEnum.ClipLimitSingleEnded,
                    new NumericalChangeableStateDetails(
                        default,
                        default,
                        40,
                        0.01,
                        2,
                        UnitMeasure.Ampere)
                },
                {
                    Way.StateDetailsEnum.ClipThresholdSingleEnded,
                    new NumericalChangeableStateDetails(
                        default,
                        default,
                        40,
                        0.01,
                        2,
                        UnitMeasure.Ampere)
                }
            }
        }
    };

    /// <summary>
    /// Type-independent table used by the two-argument overload. All keys are
    /// StateDetailsMaxSupportedThresholdEnum members, so ids of any other enum type always miss
    /// here and go to the base.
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
                1000,
                0.1d,
                1,
                UnitMeasure.Watt)
        },
        {
            StateDetailsMaxSupportedThresholdEnum.WarningChassisLoadThreshold,
            new NumericalChangeableStateDetails(
                default,
                default,
                40,
                0.1d,
                1,
                UnitMeasure.Ampere)
        }
    };

    /// <summary>
    /// Ctor.
    /// </summary>
    public Nova8L4KAes67Model()
        : base("4K") { }

    /// <inheritdoc />
    protected override bool TryExtractStateDetails(
        StateDescriptor descriptor,
        out IStateDetails details)
    {
        // On a miss, TryGetValue sets details to null and returns false, and the base call then
        // assigns details anew. A null descriptor makes TryGetValue throw ArgumentNullException
        // before the base is reached.
        return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)
            || base.TryExtractStateDetails(descriptor, out details);
    }

    /// <inheritdoc />
    protected override bool TryExtractStateDetails(
        Enum stateDetailsId,
        Type forType,
        out IStateDetails details)
    {
        // Both lookups must hit for the local entry to be used. A null forType throws from the
        // outer TryGetValue, while a null stateDetailsId throws here only when forType is Way.
        if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var forTypeStateDetails)
            && forTypeStateDetails.TryGetValue(stateDetailsId, out details))
        {
            // Returns the local override without consulting the base. For example,
            // ClipLimitFullBridge with typeof(Way) yields the entry built from 160, 0.01 and 5 in
            // volts.
            return true;
        }

        // Reached when forType is not Way or the id is not in Way's table. Details may hold null
        // from the failed inner lookup, but the base call overwrites it.
        return base.TryExtractStateDetails(stateDetailsId, forType, out details);
    }

    /// <inheritdoc />
    protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
    {
        // Same local-first order as the descriptor overload. A null stateDetailsId throws here
        // before the base is called.
        return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
            || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}
