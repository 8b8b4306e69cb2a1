/*
 * Fills two lookup tables of state details once, in the static constructor: one keyed by state
 * descriptor and one keyed by an enum id. Each entry gives a setting's default, range or allowed
 * values, step sizes and unit. The two TryExtractStateDetails overrides answer from these tables
 * and pass any key they lack on to BasicGroupModel. InternalCreateEntity and GetCreateEntityType
 * both name AdvancedGroup, and ArrayGroupModel overrides the same pair to create ArrayGroup
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Groups.Blocks;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Grouping;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Windows.Grouping;
using Helpers = DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DualRaisedCosineShelfBoundaryGainStateDescriptor = DalroVio.Audio.Common.Components.Descriptors.DualRaisedCosineShelfBoundaryGainStateDescriptor;
using DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor = DalroVio.Audio.Common.Components.Descriptors.DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor;
using DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor = DalroVio.Audio.Common.Components.Descriptors.DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor;

namespace DalroVio.Audio.Models.Groups.Models;

/// <summary>
/// Model for the advanced group: adds input equalizer, delay and dual raised cosine shelf settings
/// on top of the basic group, and falls back to the base model for anything else.
/// </summary>
public class AdvancedGroupModel : BasicGroupModel
{
    /// <summary>
    /// UniqueId returns this constant. ArrayGroupModel declares its own UNIQUE_ID with a different
    /// value and overrides UniqueId, so the two models report different ids.
    /// </summary>
    public const string UNIQUE_ID = "STANDARD_GROUP";

    /// <summary>
    /// Static and filled once in the static constructor, shared by every instance and only read
    /// after that.
    /// </summary>
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsRegister = new();
    /// <summary>
    /// Holds a single entry and is read only by the enum overload of TryExtractStateDetails.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegisterEnum = new();

    public override string Name => "Adv Group";

    public override GroupModelType GroupType => GroupModelType.Advanced;

    public override string UniqueId => UNIQUE_ID;

    public override string Description => "A group used to control output attenuation, mute and input processing parameters";

    /// <summary>
    /// Runs once before the type is first used. Dictionary.Add throws on a duplicate key, so
    /// registering a descriptor twice here would fail type initialization and leave the model
    /// unusable.
    /// </summary>
    static AdvancedGroupModel()
    {
        //Input Equalization
        m_stateDetailsRegister.Add(LayerModeStateDescriptor.Instance,
            new EnumerableStateDetails<LayerMode>(LayerModeStateDescriptor.Instance, defaultValue: LayerMode.AllPass,
                coercer: new EnumerableValueCoercer<LayerMode>(Enum.GetValues(typeof(LayerMode)).Cast<LayerMode>())));

        // Keyed by enum rather than by descriptor, so the basic group's input equalizer gain entry
        // is overridden with these limits.
        m_stateDetailsRegisterEnum.Add(StateDetailsEnum.BasicGroupInputEqualizerGainState,
            new NumericalChangeableStateDetails(InputEqualizerGainStateDescriptor.Instance, defaultValue: 0, minimum: -40,
                maximum: 15, smallChange: 0.1, largeChange: 1, unitMeasure: UnitMeasure.Decibel));

        // The delay runs from 0 to 2 seconds. A small change is 0.00001 s (10 microseconds) and a
        // large change is 0.001 s (1 ms).
        m_stateDetailsRegister.Add(InputEqualizerDelayStateDescriptor.Instance,
            new NumericalChangeableStateDetails(InputEqualizerDelayStateDescriptor.Instance, defaultValue: 0, minimum: 0, maximum: 2, smallChange: 0.00001,
                largeChange: 0.001, unitMeasure: UnitMeasure.Second));

        // The shelf starts enabled, so a new group applies it until it is turned off.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfEnableStateDescriptor.Instance,
            new BooleanStateDetails(DualRaisedCosineShelfEnableStateDescriptor.Instance, defaultValue: true));
        // Any defined DualRaisedCosineShelfType value is accepted. Automatic is the starting
        // choice.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfTypeStateDescriptor.Instance,
            new EnumerableStateDetails<DualRaisedCosineShelfType>(DualRaisedCosineShelfTypeStateDescriptor.Instance, defaultValue: DualRaisedCosineShelfType.Automatic,
                coercer: new EnumerableValueCoercer<DualRaisedCosineShelfType>(Enum.GetValues(typeof(DualRaisedCosineShelfType)).Cast<DualRaisedCosineShelfType>())));
        // Both shelf frequencies default to 1000 Hz. No minimum or maximum is given here: the
        // limits come from the coercer, and stepping goes through the shared frequency changer.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfFrequencyAStateDescriptor.Instance,
            new NumericalChangeableStateDetails(DualRaisedCosineShelfFrequencyAStateDescriptor.Instance, defaultValue: 1000d, FrequencyAValueCoercer.Default,
                changer: Helpers.Common.FrequencyChanger, unitMeasure: UnitMeasure.Hertz));
        // Same as frequency A, but limited by its own coercer, FrequencyBValueCoercer.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfFrequencyBStateDescriptor.Instance,
            new NumericalChangeableStateDetails(DualRaisedCosineShelfFrequencyBStateDescriptor.Instance, defaultValue: 1000d, FrequencyBValueCoercer.Default,
                changer: Helpers.Common.FrequencyChanger, unitMeasure: UnitMeasure.Hertz));
        // Both shelf gains start at 0 dB, which is flat. Their limits come from
        // DualRaisedCosineShelf.GainCoercer rather than from fixed bounds.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfGainAStateDescriptor.Instance,
            new NumericalChangeableStateDetails(DualRaisedCosineShelfGainAStateDescriptor.Instance, defaultValue: 0d, DualRaisedCosineShelf.GainCoercer,
                unitMeasure: UnitMeasure.Decibel));
        // Uses the same gain coercer as gain A, so both gains share one range.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfGainBStateDescriptor.Instance,
            new NumericalChangeableStateDetails(DualRaisedCosineShelfGainBStateDescriptor.Instance, defaultValue: 0d, DualRaisedCosineShelf.GainCoercer,
                unitMeasure: UnitMeasure.Decibel));
        // Both slopes default to 1 dB per octave, and each has its own coercer.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfSlopeAStateDescriptor.Instance,
            new NumericalChangeableStateDetails(DualRaisedCosineShelfSlopeAStateDescriptor.Instance, defaultValue: 1, SlopeAValueCoercer.Default,
                unitMeasure: UnitMeasure.DecibelPerOctave));
        m_stateDetailsRegister.Add(DualRaisedCosineShelfSlopeBStateDescriptor.Instance,
            new NumericalChangeableStateDetails(DualRaisedCosineShelfSlopeBStateDescriptor.Instance, defaultValue: 1, SlopeBValueCoercer.Default,
                unitMeasure: UnitMeasure.DecibelPerOctave));
        // The default of -30 dB is the top of the range. With steps of 1 dB the range from -40 to
        // -30 holds 11 values.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfBoundaryGainStateDescriptor.Instance,
            new NumericalChangeableStateDetails(DualRaisedCosineShelfBoundaryGainStateDescriptor.Instance, defaultValue: -30, minimum: -40, maximum: -30, smallChange: 1,
                largeChange: 1, unitMeasure: UnitMeasure.Decibel));
        // High and low slopes accept only the listed values. The 1.66 default is in both lists.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor.Instance,
            new EnumerableStateDetails<double>(DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor.Instance, defaultValue: 1.66,
                coercer: new DoubleEnumerableValueCoercer(new[] { 1.11d, 1.33d, 1.66d, 2.22d, 3.33d, 6.66d })));
        // The low slope list has only three values. Its smallest entry is the shared 1.66 default.
        m_stateDetailsRegister.Add(DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor.Instance,
            new EnumerableStateDetails<double>(DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor.Instance, defaultValue: 1.66,
                coercer: new DoubleEnumerableValueCoercer(new[] { 1.66d, 2.50d, 5.00d })));
    }

    /// <summary>
    /// The model passes itself to the new entity, so the entity is created from this model rather
    /// than from the base model.
    /// </summary>
    protected override IEntity InternalCreateEntity(Guid? id)
    {
        return new AdvancedGroup(this, id);
    }

    /// <summary>
    /// Only the gain entry is held under an enum key. Every other enum id resolves through
    /// BasicGroupModel.
    /// </summary>
    protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
    {
        // The local register is checked first, so an entry here hides the base model's entry with
        // the same key.
        return m_stateDetailsRegisterEnum.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }

    /// <summary>
    /// Descriptor lookups use the same order as the enum lookups: the local table first, then the
    /// base model. On a miss in both, the result of the base call is returned unchanged.
    /// </summary>
    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
    {
        return m_stateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
    }

    /// <summary>
    /// Must name the same type that InternalCreateEntity constructs. That is why ArrayGroupModel
    /// overrides both methods together.
    /// </summary>
    public override Type GetCreateEntityType()
    {
        return typeof(AdvancedGroup);
    }
}
