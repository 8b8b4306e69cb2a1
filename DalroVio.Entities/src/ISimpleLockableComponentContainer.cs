/*
 * Exposes a settable LockingType without declaring a locker component.
 */
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    public interface ISimpleLockableComponentContainer
    {
        LockingType Locking { get; set; }
    }
}
