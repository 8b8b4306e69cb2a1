using System;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Extensions.SystemList.Models;

/// <summary>
/// One channel of a device row: either a channel the device lists for the system list, or a child
/// container whose name holds "channel". Its global index is the channel's own, so ChannelComparer
/// orders the wrappers as it orders the channels. The row disposes its wrappers when it rebuilds or
/// drops its channels, and a disposed wrapper lets go of the row and the channel's components.
/// </summary>
public class AudioChannelWrapper : ISupportGlobalIndex, IDisposable
{
    public AudioChannelWrapper(SystemListWrapper parent, ISupportSystemListChannel channel)
    {
        Parent = parent;
        Channel = channel;
        Impedance = channel.ProvideImpedence;
        Mute = channel.ProvideOutMute;
    }

    /// <summary>
    /// The container's impedance and mute are its components whose names hold "impedance" and
    /// "mute", in any case, as its channels were found by name.
    /// </summary>
    public AudioChannelWrapper(SystemListWrapper parent, IComponentContainer channel)
    {
        Parent = parent;
        Channel = channel;
        Impedance = channel.FindComponents<IComponent>(x => nameHas(x, "impedance")).FirstOrDefault();
        Mute = channel.FindComponents<IEditableComponent>(x => nameHas(x, "mute")).FirstOrDefault();
    }

    public SystemListWrapper Parent { get; private set; }

    public object Channel { get; private set; }

    public IComponent Impedance { get; private set; }

    public IEditableComponent Mute { get; private set; }

    public int GlobalIndex
    {
        get => Channel is ISupportGlobalIndex indexed ? indexed.GlobalIndex : 0;
        set
        {
            if (Channel is ISupportGlobalIndex indexed)
                indexed.GlobalIndex = value;
        }
    }

    public int GlobalIndexForUser => Channel is ISupportGlobalIndex indexed ? indexed.GlobalIndexForUser : 0;

    public void Dispose()
    {
        Parent = null;
        Channel = null;
        Impedance = null;
        Mute = null;
    }

    private static bool nameHas(IComponent component, string part)
    {
        return component.Name != null && component.Name.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
