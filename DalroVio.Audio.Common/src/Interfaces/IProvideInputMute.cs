/*
 * Exposes an editable boolean input mute component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideInputMute
    {
        IEditableComponent<bool> ProvideInMute { get; }
    }
}
