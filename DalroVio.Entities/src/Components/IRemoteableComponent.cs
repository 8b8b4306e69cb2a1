/*
 * Joins the remote and editable sides of a component and adds synchronization. It declares
 * Desynchronized and Synchronized events, a read-only StateSynchronization, and requests to
 * synchronize with or without a value. It also declares a bool-returning call that sets the
 * synchronization, and a remote-lock flag read and written through methods.
 */
using System;

namespace DalroVio.Entities.Components
{
    public interface IRemoteableComponent : IRemoteComponent, IEditableComponent
    {
        event EventHandler<System.EventArgs> Desynchronized;
        event EventHandler<System.EventArgs> Synchronized;

        StateSynchronization Synchronization
        {
            get;
        }

        void RequestSynchronize();

        void RequestSynchronize(object value);

        bool SetSynchronization(StateSynchronization s);

        bool IsRemotelyLocked();

        void SetRemotelyLocked(bool value);

        void OnSynchronizingFromRemote();
    }
}
