/*
 * Exposes an editable boolean output mute component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideOutputMute
    {
        IEditableComponent<bool> ProvideOutMute { get; }
    }
}
