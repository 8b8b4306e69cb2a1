using DalroVio.Protection.Generic;

namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed locker component: the lock code is a T.
    /// </summary>
    public interface ILockerComponent<T> : ILockerComponent, IComponent<T>, ILocker<T>
    {
    }
}
