/*
 * Members a channel offers for group wrapping: editable channel and group mutes, output
 * attenuation and gain, plus its name and module.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IBasicGroupWrappable
    {
        IEditableComponent<bool> ChannelMute { get; }
        IEditableComponent<bool> GroupMute { get; }
        IEditableComponent<double> OutputAttenuation { get; }
        IEditableComponent<double> Gain { get; }
        string Name { get; }
        IModule Module { get; }
    }
}
