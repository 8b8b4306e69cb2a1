/*
 * Decides whether the current process is the first instance of an application by racing for a
 * named mutex built from a prefix and an id. Initialize waits briefly for that mutex. The winner
 * sets up a notifier through the subclass while holding a second, service-initialization mutex,
 * and a loser instead asks the subclass to notify the prior instance with its arguments. Signals
 * the first instance receives are meant to arrive through SignalNewInstance, which raises
 * NewInstanceSignaled. Disposal tears down the notifier under the same service mutex, releases and
 * closes both mutexes, and nulls them. After that, ThrowIfMutexDisposed makes every guarded call
 * throw ObjectDisposedException.
 */
using System;
using System.Threading;

using DalroVio.BaseImplementations;

namespace DalroVio.Windows.InstanceAware
{
    /// <summary>
    /// Subclasses supply the notifier lifetime through InitializeInstanceNotifier and
    /// DisposeInstanceNotifier, and the client side through NotifyPriorInstance.
    /// </summary>
    public abstract class BaseInstanceAwareHandler : DisposableBase
    {
        #region Fields

        /// <summary>
        /// If the first-instance mutex is not acquired within this time, the process treats itself
        /// as a later instance.
        /// </summary>
        private const double FIRST_INSTANCE_TIMEOUT_MILLISECONDS = 500;

        /// <summary>
        /// These are the Windows kernel object namespaces. Global names are shared across sessions,
        /// and Local names are per session.
        /// </summary>
        protected const string GLOBAL_PREFIX = "Global\\";
        protected const string LOCAL_PREFIX = "Local\\";

        protected Mutex? m_firstInstanceMutex;
        protected Mutex? m_serviceInitializationMutex;
    
        #endregion

        #region Events

        public event EventHandler<string[]>? NewInstanceSignaled;

        #endregion

        #region Properties

        /// <summary>
        /// This is false until Initialize runs, and only Initialize sets it.
        /// </summary>
        public bool IsFirstInstance { get; private set; }


        #endregion

        #region Constructors

        protected BaseInstanceAwareHandler(bool isGlobal, string id) : this(isGlobal ? GLOBAL_PREFIX : LOCAL_PREFIX, id)
        {
        }


        protected BaseInstanceAwareHandler(string prefix, string id)
        {
            // For example, prefix "Local\\" and id "abc" give "Local\\abc_FirstInstance" and
            // "Local\\abc_ServiceInitialization".
            string firstInstanceId = prefix + id + "_FirstInstance";
            string serviceInitializationId = prefix + id + "_ServiceInitialization";
        
            // The mutexes are created without initial ownership, so constructing the handler
            // claims nothing; acquireInstance decides ownership. Whether the mutex was newly
            // created is ignored.
            m_firstInstanceMutex = new Mutex(false, firstInstanceId, out bool _);
            m_serviceInitializationMutex = new Mutex(false, serviceInitializationId, out bool _);
        }

        #endregion

        #region Methods

        private bool acquireInstance()
        {
            ThrowIfMutexDisposed();

            try
            {
                // A successful wait keeps the mutex owned until disposal. Mutex ownership belongs
                // to the acquiring thread, so ReleaseMutex only succeeds on that thread.
                return m_firstInstanceMutex.WaitOne(TimeSpan.FromMilliseconds(FIRST_INSTANCE_TIMEOUT_MILLISECONDS));
            }
            catch (AbandonedMutexException)
            {
                // When the first instance ended abnormally, this instance will acquire the mutex (as it's the new
                // application instance) but the Mutex.WaitOne method will result in an AbandonedMutexException
                // (http://msdn.microsoft.com/en-us/library/system.threading.abandonedmutexexception.aspx).
                // This exception indicates that the current instance is the first instance and that the "crashed"
                // instance left some resources in a potentially unclean or locked state
                return true;
            }
        }

        protected override void DisposeUnmanagedResources()
        {
            ThrowIfMutexDisposed();

            // Only the first instance owns the first-instance mutex and a notifier, so only it
            // releases and tears down.
            if (IsFirstInstance)
            {
                // This wait has no timeout, so notifier teardown cannot interleave with
                // InitializeFirstInstance in any process sharing the name.
                m_serviceInitializationMutex.WaitOne();
                DisposeInstanceNotifier();

                // Error when when releasing mutex when sharing resources and things are unclean
                try
                {
                    m_serviceInitializationMutex.ReleaseMutex();
                }
                catch (Exception)
                {
                }

                try
                {
                    m_firstInstanceMutex.ReleaseMutex();
                }
                catch (Exception)
                {
                }
            }

            // Nulling the fields after Close is what makes later guarded calls throw.
            m_firstInstanceMutex.Close();
            m_firstInstanceMutex = null;

            m_serviceInitializationMutex.Close();
            m_serviceInitializationMutex = null;

            base.DisposeUnmanagedResources();
        }
        protected abstract void DisposeInstanceNotifier();

        protected void InitializeFirstInstance()
        {
            ThrowIfMutexDisposed();

            try
            {
                // The notifier is set up while holding the shared service mutex, keeping setup and
                // teardown mutually exclusive.
                m_serviceInitializationMutex.WaitOne();
                InitializeInstanceNotifier();
                m_serviceInitializationMutex.ReleaseMutex();

                OnFirstInstanceInitialized();
            }
            catch (Exception exception)
            {
                // Any failure, including one from OnFirstInstanceInitialized, is wrapped with the
                // original as the inner exception.
                throw new UnexpectedInstanceAwareApplicationException(
                    "First instance failed to create service to communicate with other application instances", exception);
            }
        }

        protected abstract void InitializeInstanceNotifier();

        protected virtual void OnFirstInstanceInitialized()
        {
        }
        protected abstract bool NotifyPriorInstance(string[]? args);

        /// <summary>
        /// MemberNotNull lets callers use both mutex fields without null checks once this returns.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(m_firstInstanceMutex),
            nameof(m_serviceInitializationMutex))]
        protected void ThrowIfMutexDisposed()
        {
            if (m_firstInstanceMutex == null)
            {
                throw new ObjectDisposedException($"{nameof(m_firstInstanceMutex)} has been disposed");
            }

            if (m_serviceInitializationMutex == null)
            {
                throw new ObjectDisposedException($"{nameof(m_serviceInitializationMutex)} has been disposed");
            }
        }

        public InstanceInitializationResult Initialize(string[]? args)
        {
            // This throws ObjectDisposedException if called after disposal.
            IsFirstInstance = acquireInstance();

            if (IsFirstInstance)
            {
                InitializeFirstInstance();
                return InstanceInitializationResult.FirstInstanceInitialized;
            }
            else
            {
                // A later instance never initializes a notifier. It only reports whether the prior
                // instance accepted its arguments.
                if (NotifyPriorInstance(args))
                {
                    return InstanceInitializationResult.PriorInstanceNotified;
                }

                return InstanceInitializationResult.PriorInstanceNotifyFailed;
            }
        }

        public virtual bool SignalNewInstance(string[]? args)
        {
            // The delegate is copied to a local so an unsubscribe between the check and the call
            // cannot leave it null.
            EventHandler<string[]>? instanceSignaled = NewInstanceSignaled;

            if (instanceSignaled is null)
            {
                return false;
            }

            // A null args is passed through to subscribers as null.
            instanceSignaled(this, args!);

            return true;
        }

        #endregion
    }
}
