/*
 * Exposes an editable boolean mute component named ProvideMute.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideRbMute
    {
        IEditableComponent<bool> ProvideMute {  get; }
    }
}
