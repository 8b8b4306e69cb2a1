/*
 * Exposes the protection type as a remoteable component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideProtection
    {
        IRemoteableComponent<ProtectionType> ProvideProtection { get; }
    }
}
