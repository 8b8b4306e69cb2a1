/*
 * Adds a locking layer on top of a remoteable state. EditableLocking holds the locally wanted
 * LockingType, RemoteLocking holds the last reported one, and IsRemoteLockingValid tells whether
 * that report still counts. Invalidating the remote state also invalidates the remote locking. The
 * nested WithCommand types turn synchronization requests into calls to the two supplied callbacks,
 * FireableLockingComponent toggles a boolean state and pushes it remotely, and
 * DefaultLockableComponent skips state synchronization when nothing is locked and no valid code
 * exists.
 */
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;

namespace DalroVio.Entities.Components.Base
{
    public class LockableRemoteableComponent<TCode, T> :
        RemoteableComponent<T>,
        ILockableRemoteableComponent<TCode, T>
    {
        private LockingType m_EditableLocking;

        public LockableRemoteableComponent(
            ILockerComponent<TCode> locker,
            IComponentContainer container,
            IStateDetails<T> stateDetails,
            string name)
            : base(container, stateDetails, name)
        {
            // A locker is required. Both lockings start Unlocked, and the remote locking counts as
            // invalid until SetRemoteLocking is first called.
            if (locker == null) throw new System.ArgumentNullException(nameof(locker));

            m_EditableLocking = LockingType.Unlocked;
            RemoteLocking = LockingType.Unlocked;
            IsRemoteLockingValid = false;

            Locker = locker;
        }

        public LockingType EditableLocking
        {
            get { return m_EditableLocking; }
            set { SetEditableLocking(value); }
        }

        public LockingType RemoteLocking { get; private set; }
        public bool IsRemoteLockingValid { get; private set; }

        public ILockerComponent<TCode> Locker { get; private set; }
        ILockerComponent IProtectedComponent.Locker => Locker;

        /// <summary>
        /// Both overloads delegate to virtual hooks, so WithCommand can replace the base
        /// re-notification with a callback.
        /// </summary>
        public void RequestSynchronizeLocking()
        {
            OnRequestSynchronizeLocking();
        }

        public void RequestSynchronizeLocking(LockingType value)
        {
            OnRequestSynchronizeLocking(value);
        }

        protected virtual bool SetEditableLocking(LockingType value)
        {
            if (value != m_EditableLocking)
            {
                LockingType oldValue = m_EditableLocking;
                OnPropertyChanging(nameof(EditableLocking), oldValue, value);
                m_EditableLocking = value;
                OnPropertyChanged(nameof(EditableLocking), oldValue, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any call marks the remote locking valid, even when the value is unchanged. A report of
        /// Locked while RemoteLocking is already Locked returns false but still sets
        /// IsRemoteLockingValid to true.
        /// </summary>
        protected virtual bool SetRemoteLocking(LockingType value)
        {
            var retValue = false;
            if (value != RemoteLocking)
            {
                LockingType oldValue = RemoteLocking;
                OnPropertyChanging(nameof(RemoteLocking), oldValue, value);
                RemoteLocking = value;
                // The RemoteLocking change is announced before the validity flag is set, so on the
                // first report handlers still read IsRemoteLockingValid as false.
                OnPropertyChanged(nameof(RemoteLocking), oldValue, value);
                SetIsRemoteLockingValid(true);
                retValue = true;
            }

            // Du fait que l'on demande a faire une synchro
            // on a la garanti que le RemoteLocking est bien valide
            SetIsRemoteLockingValid(true);

            return retValue;
        }

        protected bool SetIsRemoteLockingValid(bool value)
        {
            if (IsRemoteLockingValid != value)
            {
                OnPropertyChanging(nameof(IsRemoteLockingValid), IsRemoteLockingValid, value);
                IsRemoteLockingValid = value;
                OnPropertyChanged(nameof(IsRemoteLockingValid), !value, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only a false value propagates here. Losing the remote state invalidates the remote
        /// locking too, while true leaves the locking validity as it was.
        /// </summary>
        protected override bool SetIsRemoteStateValid(bool value)
        {
            bool retValue = base.SetIsRemoteStateValid(value);

            if (!value)
            {
                SetIsRemoteLockingValid(false);
            }
            return retValue;
        }

        /// <summary>
        /// Raises EditableLocking changed with equal old and new values, re-announcing the current
        /// locking so listeners can resend it. This happens only while the remote state is valid
        /// and Synchronization is NotSynchronized.
        /// </summary>
        protected virtual void OnRequestSynchronizeLocking()
        {
            if (IsRemoteStateValid && Synchronization == StateSynchronization.NotSynchronized)
            {
                OnPropertyChanged(nameof(EditableLocking), m_EditableLocking, m_EditableLocking);
            }
        }

        /// <summary>
        /// Announces the requested value as the new EditableLocking without storing it, so
        /// m_EditableLocking keeps its previous value.
        /// </summary>
        protected virtual void OnRequestSynchronizeLocking(LockingType value)
        {
            if (IsRemoteStateValid && Synchronization == StateSynchronization.NotSynchronized)
            {
                OnPropertyChanged(nameof(EditableLocking), m_EditableLocking, value);
            }
        }
    }
    public class LockableRemoteableComponent
    {
        /// <summary>
        /// Sends every synchronization request straight to the callbacks, replacing the base checks
        /// on IsRemoteStateValid and Synchronization.
        /// </summary>
        public class WithCommand<TCode, T> : LockableRemoteableComponent<TCode, T>
        {
            private readonly InvokeCommandCallback<T> m_InvokeCommand;
            private readonly InvokeCommandCallback<LockingType> m_InvokeLockingCommand;

            /// <summary>
            /// The constructor without a name passes an empty string as the name.
            /// </summary>
            public WithCommand(
                ILockerComponent<TCode> locker,
                IComponentContainer container,
                IStateDetails<T> stateDetails,
                InvokeCommandCallback<T> invokeCommand,
                InvokeCommandCallback<LockingType> invokeLockingCommand)
                : this(locker, container, stateDetails, invokeCommand, invokeLockingCommand, "")
            {
            }

            public WithCommand(
                ILockerComponent<TCode> locker,
                IComponentContainer container,
                IStateDetails<T> stateDetails,
                InvokeCommandCallback<T> invokeCommand,
                InvokeCommandCallback<LockingType> invokeLockingCommand,
                string name)
                : base(locker, container, stateDetails, name)
            {
                // Both callbacks are required because every synchronization override calls them
                // with no null check.
                if (invokeCommand == null) throw new System.ArgumentNullException(nameof(invokeCommand));
                if (invokeLockingCommand == null) throw new System.ArgumentNullException(nameof(invokeLockingCommand));

                m_InvokeCommand = invokeCommand;
                m_InvokeLockingCommand = invokeLockingCommand;
            }

            protected override void OnRequestSynchronize(T value)
            {
                m_InvokeCommand(value);
            }

            protected override void OnRequestSynchronize()
            {
                // With no explicit value, the current EditableState is sent.
                m_InvokeCommand(EditableState);
            }

            /// <summary>
            /// Public entry point for an incoming locking report. It returns true only when
            /// RemoteLocking actually changed, yet validity is set either way.
            /// </summary>
            public bool UpdateRemoteLocking(LockingType value)
            {
                return SetRemoteLocking(value);
            }

            protected override void OnRequestSynchronizeLocking()
            {
                // Sends the stored EditableLocking. The overload that takes a value sends that
                // value instead.
                m_InvokeLockingCommand(EditableLocking);
            }

            protected override void OnRequestSynchronizeLocking(LockingType value)
            {
                m_InvokeLockingCommand(value);
            }
        }

        /// <summary>
        /// Fixes the code type to ushort and otherwise only forwards constructor arguments.
        /// </summary>
        public class WithCommand<T> : WithCommand<ushort, T>
        {
            public WithCommand(
                ILockerComponent<ushort> locker,
                IComponentContainer container,
                IStateDetails<T> stateDetails,
                InvokeCommandCallback<T> invokeCommand,
                InvokeCommandCallback<LockingType> invokeLockingCommand)
                : base(locker, container, stateDetails, invokeCommand, invokeLockingCommand)
            {
            }

            public WithCommand(
                ILockerComponent<ushort> locker,
                IComponentContainer container,
                IStateDetails<T> stateDetails,
                InvokeCommandCallback<T> invokeCommand,
                InvokeCommandCallback<LockingType> invokeLockingCommand,
                string name)
                : base(locker, container, stateDetails, invokeCommand, invokeLockingCommand, name)
            {
            }
        }

        public class FireableLockingComponent<TCode> : WithCommand<TCode, bool>, IFireableLockingComponent
        {
            public FireableLockingComponent(
                ILockerComponent<TCode> locker,
                IComponentContainer container,
                IStateDetails<bool> stateDetails,
                InvokeCommandCallback<bool> invokeCommand,
                InvokeCommandCallback<LockingType> invokeLockingCommand)
                : base(locker, container, stateDetails, invokeCommand, invokeLockingCommand)
            {
            }

            public FireableLockingComponent(
                ILockerComponent<TCode> locker,
                IComponentContainer container,
                IStateDetails<bool> stateDetails,
                InvokeCommandCallback<bool> invokeCommand,
                InvokeCommandCallback<LockingType> invokeLockingCommand,
                string name)
                : base(locker, container, stateDetails, invokeCommand, invokeLockingCommand, name)
            {
            }

            /// <summary>
            /// Inverts the current boolean state (for example false becomes true), stores it as
            /// EditableState and passes the same value to UpdateRemoteState.
            /// </summary>
            public void RequestFireLocking()
            {
                var newValue = !EditableState;
                EditableState = newValue;
                UpdateRemoteState(newValue);
            }
        }

        /// <summary>
        /// Takes a concrete LockerComponent&lt;string&gt; because GetValidCode casts Locker to that
        /// type.
        /// </summary>
        public class DefaultLockableComponent : FireableLockingComponent<string>
        {
            public DefaultLockableComponent(
                LockerComponent<string> locker,
                IComponentContainer container,
                IStateDetails<bool> stateDetails,
                InvokeCommandCallback<bool> invokeCommand,
                InvokeCommandCallback<LockingType> invokeLockingCommand)
                : base(locker, container, stateDetails, invokeCommand, invokeLockingCommand)
            {
            }

            public DefaultLockableComponent(
                LockerComponent<string> locker,
                IComponentContainer container,
                IStateDetails<bool> stateDetails,
                InvokeCommandCallback<bool> invokeCommand,
                InvokeCommandCallback<LockingType> invokeLockingCommand,
                string name)
                : base(locker, container, stateDetails, invokeCommand, invokeLockingCommand, name)
            {
            }

            protected override void OnRequestSynchronizeLocking()
            {
                base.OnRequestSynchronizeLocking();
            }

            /// <summary>
            /// Both synchronization overloads forward to the callback only when synchIsRequired
            /// returns true.
            /// </summary>
            protected override void OnRequestSynchronize()
            {
                if (synchIsRequired())
                {
                    base.OnRequestSynchronize();
                }
            }

            protected override void OnRequestSynchronize(bool value)
            {
                if (synchIsRequired())
                {
                    base.OnRequestSynchronize(value);
                }
            }

            public string GetValidCode() => this.GetValidCode((LockerComponent<string>)Locker);

            /// <summary>
            /// Returns false only when the editable and remote lockings are both Unlocked and
            /// GetValidCode gives null or empty. For example, EditableLocking Unlocked with
            /// RemoteLocking Locked still requires synchronization.
            /// </summary>
            private bool synchIsRequired()
            {
                // Incoherence de locking
                // Lock locker.Code = Unlocked => Lock = Unlocked
                //                   != Unlocked => Lock = Locked par defaut
                if (EditableLocking == RemoteLocking
                    && EditableLocking == LockingType.Unlocked
                    && string.IsNullOrEmpty(GetValidCode()))
                    return false;

                return true;
            }
        }
    }
}
