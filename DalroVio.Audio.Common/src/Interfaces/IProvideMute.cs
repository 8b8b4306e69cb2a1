/*
 * Exposes a mute flag as a remoteable boolean component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMute
    {
        IRemoteableComponent<bool> ProvideMute { get; }
    }
}
