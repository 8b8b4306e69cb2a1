/*
 * Coordinates the first instance of the application with later instances across processes through
 * named Windows mutexes and events. The constructor grants one identity full control of the base
 * class's two mutexes and of two named events. ServiceReady is set once the first instance has
 * initialized, and SignaledToFirstInstance is set when the first instance receives a new
 * instance's signal. A later instance waits for ServiceReady, sends its arguments through
 * NotifyPriorInstanceCore, then waits for the acknowledgement. Disposal clears ServiceReady in the
 * first instance and closes both events.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace DalroVio.Windows.InstanceAware
{
    public abstract class WindowsInstanceAwareHandler : BaseInstanceAwareHandler
    {
        private const double PRIOR_INSTANCE_SIGNALED_TIMEOUT_MILLISECONDS = 2500;
        private const double SERVICE_READY_TIMEOUT_MILLISECONDS = 1000;

        private const string USERS_SID_VALUE = "S-1-5-32-545";

        private EventWaitHandle m_serviceReadySemaphore;
        private EventWaitHandle m_signaledToFirstInstanceSemaphore;

        /// <summary>
        /// "Global\\" names are shared across all sessions, while "Local\\" names belong to the
        /// current session only.
        /// </summary>
        protected WindowsInstanceAwareHandler(bool isGlobal, string id) : this(isGlobal ? "Global\\" : "Local\\", id, getIdentity(isGlobal))
        {
        }

        protected WindowsInstanceAwareHandler(string prefix, string id, IdentityReference identity) : base(prefix, id)
        {
            ThrowIfMutexDisposed();

            EventWaitHandleAccessRule eventReadAccessRule =
                new EventWaitHandleAccessRule(identity, EventWaitHandleRights.FullControl, AccessControlType.Allow);
            EventWaitHandleSecurity eventSecurity = new EventWaitHandleSecurity();
            eventSecurity.AddAccessRule(eventReadAccessRule);

            MutexAccessRule mutexReadAccessRule =
                new MutexAccessRule(identity, MutexRights.FullControl, AccessControlType.Allow);
            MutexSecurity mutexSecurity = new MutexSecurity();
            mutexSecurity.AddAccessRule(mutexReadAccessRule);

            m_firstInstanceMutex.SetAccessControl(mutexSecurity);
            m_serviceInitializationMutex.SetAccessControl(mutexSecurity);

            string serviceReadySemaphorePath = prefix + id + "_ServiceReady";
            string signaledToFirstInstanceSemaphorePath = prefix + id + "_SignaledToFirstInstance";

            // Manual reset keeps ServiceReady signaled for every later waiter until the first
            // instance resets it. For id "App" with the local prefix, its name is
            // "Local\\App_ServiceReady".
            m_serviceReadySemaphore = new EventWaitHandle(false, EventResetMode.ManualReset, serviceReadySemaphorePath, out bool created);
            m_serviceReadySemaphore.SetAccessControl(eventSecurity);

            // Auto reset makes each Set release a single waiting instance, pairing one
            // acknowledgement with one signal.
            m_signaledToFirstInstanceSemaphore = new EventWaitHandle(false, EventResetMode.AutoReset, signaledToFirstInstanceSemaphorePath, out created);
            m_signaledToFirstInstanceSemaphore.SetAccessControl(eventSecurity);
        }

        private static IdentityReference getIdentity(bool isGlobal)
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();

            IdentityReference identityRef;
            if (isGlobal && identity.Groups != null)
            {
                // A global handler grants access to the group whose SID equals USERS_SID_VALUE,
                // the well-known built-in Users group, so other users' processes can open the
                // objects. If no group matches, the exception below is thrown.
                identityRef = identity.Groups.FirstOrDefault(reference => reference.Translate(typeof(SecurityIdentifier)).Value.Equals(USERS_SID_VALUE));
            }
            else
            {
                identityRef = identity.User;
            }

            if (identityRef == null)
                throw new UnexpectedInstanceAwareApplicationException("Could not determine a proper identity to create synchronization objects access rules");

            return identityRef;
        }

        protected override void DisposeUnmanagedResources()
        {
            ThrowIfSemaphoresDisposed();

            if (IsFirstInstance)
            {
                // Only the first instance sets this event, so only it clears it. New instances
                // then time out rather than signal an instance that is shutting down.
                m_serviceReadySemaphore.Reset();
            }

            base.DisposeUnmanagedResources();

            // Nulling the fields makes any later call, including a second dispose, throw through
            // ThrowIfSemaphoresDisposed.
            m_serviceReadySemaphore.Close();
            m_serviceReadySemaphore = null;

            m_signaledToFirstInstanceSemaphore.Close();
            m_signaledToFirstInstanceSemaphore = null;
        }

        protected abstract bool NotifyPriorInstanceCore(string[] args);

        protected sealed override bool NotifyPriorInstance(string[] args)
        {
            ThrowIfSemaphoresDisposed();

            // In the worst case a new instance waits 1000 ms here plus 2500 ms below, on top of
            // the time the request takes.
            if (!m_serviceReadySemaphore.WaitOne(TimeSpan.FromMilliseconds(SERVICE_READY_TIMEOUT_MILLISECONDS), false))
                return false;

            try
            {
                if (!NotifyPriorInstanceCore(args))
                    return false;
            }
            catch (Exception)
            {
                return false;
            }

            // The first instance's SignalNewInstance sets this event, which confirms that it
            // received the signal.
            if (!m_signaledToFirstInstanceSemaphore.WaitOne(TimeSpan.FromMilliseconds(PRIOR_INSTANCE_SIGNALED_TIMEOUT_MILLISECONDS), false))
                return false;

            return true;
        }

        protected override void OnFirstInstanceInitialized()
        {
            ThrowIfSemaphoresDisposed();

            base.OnFirstInstanceInitialized();

            // The event is set only after base initialization returns, so waiting instances
            // proceed only once it has finished.
            m_serviceReadySemaphore.Set();
        }

        [MemberNotNull(nameof(m_serviceReadySemaphore), nameof(m_signaledToFirstInstanceSemaphore))]
        protected void ThrowIfSemaphoresDisposed()
        {
            if (m_serviceReadySemaphore == null)
                throw new ObjectDisposedException($"{nameof(m_serviceReadySemaphore)} has been disposed");
            if (m_signaledToFirstInstanceSemaphore == null)
                throw new ObjectDisposedException($"{nameof(m_signaledToFirstInstanceSemaphore)} has been disposed");
        }

        public override bool SignalNewInstance(string[] args)
        {
            ThrowIfSemaphoresDisposed();

            // The event is set before base processing, so the waiting new instance may return true
            // while the arguments are still being handled here.
            m_signaledToFirstInstanceSemaphore.Set();

            return base.SignalNewInstance(args);
        }
    }
}
