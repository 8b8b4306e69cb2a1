/*
 * Exposes the entity's LockPassword as a read-only reference to a remoteable string component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities
{
    public interface ILockableEntity
    {
        IRemoteableComponent<string> LockPassword { get; }
    }
}
