using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Models.Groups.Models;

/// <summary>
/// Base of the group models: the basic group (channel mute and output attenuation). Derived group
/// models add their own state details in front of these (TryExtractStateDetails) and create their
/// own group entity (InternalCreateEntity).
/// </summary>
public class BasicGroupModel : BaseEntityModel.ComponentAware, IGroupModel, IProvideStateDetails
{
    public const string UNIQUE_ID = "BASIC_GROUP";

    /// <summary>
    /// Filled once in the static constructor and only read afterwards.
    /// </summary>
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsRegister = new();
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegisterEnum = new();

    public override string Manufacturer => "Groups";

    public override string Category => string.Empty;

    public override string Name => "Basic group";

    public override string ShortName => Name;

    public virtual GroupModelType GroupType => GroupModelType.BasicGroup;

    public override string UniqueId => UNIQUE_ID;

    public override string Description => "A basic group used to control output attenuation and mute parameters";

    public override bool AreEntitiesDetailedFromWidget => true;

    public override int SortingIndex => 0;

    /// <summary>
    /// A new family object on each read, as the family is only compared by its id.
    /// </summary>
    public override IDeviceFamily DeviceFamily => new GroupModelFamily();

    static BasicGroupModel()
    {
        m_stateDetailsRegister.Add(ChannelMuteStateDescriptor.Instance, new BooleanStateDetails(ChannelMuteStateDescriptor.Instance));
        // Attenuation in dB from -30 to 0, starting at 0.
        m_stateDetailsRegister.Add(OutputAttenuationStateDescriptor.Instance, new NumericalChangeableStateDetails(OutputAttenuationStateDescriptor.Instance, 0.0, -30.0, 0.0, 1.0, 5.0, UnitMeasure.Decibel));

        // The group polarity (an advanced group's wrapper asks it by enum id): not inverted at first.
        m_stateDetailsRegisterEnum.Add(StateDetailsEnum.Polarity, new StateDetails<bool>(false));
    }

    protected override IEntity InternalCreateEntity(Guid? id)
    {
        return new BasicGroup(this, id);
    }

    public override Type GetCreateEntityType()
    {
        return typeof(BasicGroup);
    }

    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
    {
        // The input equalizer gain is kept under its enum id, so that the model of a group with an
        // input equalizer gives its own limits for it.
        if (descriptor == InputEqualizerGainStateDescriptor.Instance)
        {
            return TryExtractStateDetails(StateDetailsEnum.BasicGroupInputEqualizerGainState, out details);
        }

        return m_stateDetailsRegister.TryGetValue(descriptor, out details);
    }

    protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
    {
        return m_stateDetailsRegisterEnum.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }

    public bool IsCompatibleWith(string analogueModelId)
    {
        return false;
    }
}
