using System;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Base
{

    /// <summary>
    /// Provides a programming interface for a protected remoteable component, which can require
    /// to be protected by a locker component when it reads/writes some data.
    /// </summary>
    /// <typeparam name="T">The type of the component value.</typeparam>
    public class ProtectedRemoteableComponent<T> : RemoteableComponent.WithCommand<T>, IProtectedComponent<ushort, T>
    {
        /// <summary>
        /// Return the <see cref="ILockerComponent{T}">locker component</see> used by the instance.
        /// </summary>
        public ILockerComponent<ushort> Locker { get; private set; }

        /// <summary>
        /// The non-generic interface exposes the same ushort-keyed locker, so callers using either
        /// interface reach one object.
        /// </summary>
        ILockerComponent IProtectedComponent.Locker => Locker;

        /// <summary>
        /// Provides a new instance of ProtectedRemoteableComponent class, using a specified locker component,
        /// container, state details component and invoke callback.
        /// </summary>
        /// <param name="locker">The locker component to use for protect this component.</param>
        /// <param name="container">The parent container.</param>
        /// <param name="stateDetails">The <see cref="IStateDetails{T}">IStateDetails</see> component.</param>
        /// <param name="invokeCommand">The callback which is used to implement the logic to get or set the component value by using the remote server communication.</param>
        public ProtectedRemoteableComponent(ILockerComponent<ushort> locker, IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeCommand)
            : base(container, stateDetails, invokeCommand)
        {
            // The locker is checked only after the base constructor has run, so a null locker
            // throws once the base setup is done, and Locker is never null on a built instance.
            if (locker == null)
            {
                throw new ArgumentNullException(nameof(locker));
            }
            Locker = locker;
        }
    }
}
