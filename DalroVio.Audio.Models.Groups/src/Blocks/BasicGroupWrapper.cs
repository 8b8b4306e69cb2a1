using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Groups.Blocks;

/// <summary>
/// Block of a basic group: the group's own mute and gain. They are plain editable components
/// (a group talks to no device); the members listen to them and carry the values to their devices.
/// Their limits come from the group's model (channel mute, output attenuation).
/// </summary>
public class BasicGroupWrapper : BaseGroupWrapper
{
    public IEditableComponent<bool> Mute { get; }

    public IEditableComponent<double> Gain { get; }

    public BasicGroupWrapper(string blockId, IComponentContainer group)
        : base(blockId, group)
    {
        Mute = new EditableComponent<bool>(this, GetStateDetails<IStateDetails<bool>>(ChannelMuteStateDescriptor.Instance));
        Gain = new EditableComponent<double>(this, GetStateDetails<IStateDetails<double>>(OutputAttenuationStateDescriptor.Instance));
    }
}
