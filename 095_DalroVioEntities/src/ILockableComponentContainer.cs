using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities
{
    public interface ILockableComponentContainer : IProtectedComponentContainer
    {
        /// <summary>
        /// Editable locking state, on top of the locker inherited from the protected container.
        /// </summary>
        IEditableComponent<LockingType> Locking { get; }
    }
}
