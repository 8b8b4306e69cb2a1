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

    /// <summary>
    /// Typed variant: a lockable container whose locker has a typed code.
    /// </summary>
    public interface ILockableComponentContainer<T> : ILockableComponentContainer, IProtectedComponentContainer<T>
    {
    }

}
