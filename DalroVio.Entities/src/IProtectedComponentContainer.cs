/*
 * Gives a component container a read-only locker. A generic variant narrows the locker to
 * ILockerComponent<T> through new, while the untyped Locker stays reachable through the base
 * interface.
 */
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities
{
    public interface IProtectedComponentContainer : IComponentContainer
    {
        ILockerComponent Locker { get; }
    }

    public interface IProtectedComponentContainer<T> : IProtectedComponentContainer
    {
        new ILockerComponent<T> Locker { get; }
    }
}
