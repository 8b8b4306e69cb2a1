/*
 * A base wrapper that holds a remoteable entity and a remote entity wrapper. Each is replaced
 * through a setter that unhooks events from the old object, stores the new one with a change
 * notification, hooks events on it, then calls an overridable hook. Subclasses override the
 * AttachEvents and DetachEvents overloads and the two Setted hooks. Disposal clears both
 * references, so subclass detach logic runs for whatever is still attached.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.BaseImplementations;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Wrappers
{
    public class BaseRemoteRemoteableEntityWrapper : DisposablePropertyChangedBase
    {
        private IRemoteableEntity m_remoteableEntity;
        private RemoteEntityWrapper m_remoteEntity;

        public IRemoteableEntity RemoteableEntity
        {
            get
            {
                return m_remoteableEntity;
            }

            private set
            {
                // Reference equality skips the notification, but SetRemote and SetRemoteable still
                // detach and reattach events when passed the same object.
                if (m_remoteableEntity == value)
                    return;

                m_remoteableEntity = value;
                OnPropertyChanged(nameof(RemoteableEntity));
            }
        }

        public RemoteEntityWrapper RemoteEntity
        {
            get
            {
                return m_remoteEntity;
            }

            private set
            {
                if (m_remoteEntity == value)
                    return;

                m_remoteEntity = value;
                OnPropertyChanged(nameof(RemoteEntity));
            }
        }

        public void SetRemote(RemoteEntityWrapper remote)
        {
            // The old value is read before it is replaced, so DetachEvents receives the object
            // that was actually attached.
            var remoteEntity = RemoteEntity;

            if (remoteEntity != null)
                DetachEvents(remoteEntity);

            RemoteEntity = remote;

            if (remote != null)
                AttachEvents(remote);

            // Called on every set, including null or unchanged values.
            OnRemoteSetted();
        }

        protected virtual void AttachEvents(RemoteEntityWrapper remote)
        {

        }

        protected virtual void DetachEvents(RemoteEntityWrapper remote)
        {

        }

        public void SetRemoteable(IRemoteableEntity remoteableEntity)
        {
            var entity = RemoteableEntity;

            if (entity != null)
                DetachEvents(entity);

            RemoteableEntity = remoteableEntity;

            if (remoteableEntity != null)
                AttachEvents(remoteableEntity);

            OnRemoteableSetted();
        }

        protected virtual void OnRemoteableSetted()
        {

        }

        protected virtual void OnRemoteSetted()
        {

        }

        protected virtual void AttachEvents(IRemoteableEntity remoteableEntity)
        {

        }

        protected virtual void DetachEvents(IRemoteableEntity remoteableEntity)
        {

        }

        protected override void DisposeManagedResources()
        {
            // The remoteable entity is cleared first, then the remote wrapper, and both before
            // base disposal, so subclass handlers run while the object is still usable.
            SetRemoteable(null);

            SetRemote(null);

            base.DisposeManagedResources();
        }
    }
}
