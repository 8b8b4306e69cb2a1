/*
 * Lets objects release resources on demand through one static event that every listening instance
 * subscribes to. PurgeAll raises that event with a predicate, either on a thread-pool task or on
 * the calling thread. Each instance tests the predicate against itself before calling its own
 * Purge. ScheduleAutoPurge requests a full synchronous purge in the background, with at most one
 * such request pending at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using DalroVio.Utils;

namespace DalroVio
{
    public abstract class Purgeable
    {
        static readonly WeakEventSource<PurgeEventArgs> m_PurgeSource;
        static int        m_PurgeScheduled;

        static readonly object m_AutoPurgeSyncRoot = new();

        /// <summary>
        /// Kept in a field so the same delegate instance is added and removed; it also serves as
        /// the per-instance lock for the listening flag.
        /// </summary>
        readonly EventHandler<PurgeEventArgs> m_PurgeHandler;

        bool m_IsListeningToNotifications;
        
        static Purgeable()
        {
            m_PurgeSource = new WeakEventSource<PurgeEventArgs>();
        }

        protected abstract void Purge();

        public static void PurgeAll(bool asynchronous = true, Predicate<Purgeable>? predicate = null)
        {
            var args = new PurgeEventArgs(predicate);
            
            if(asynchronous)
            {
                // Returns at once; handlers run later on a task, so callers cannot rely on purging
                // having happened yet.
                Task.Factory.StartNew(() => m_PurgeSource.FireEvent(null, args));
            }
            else
            {
                m_PurgeSource.FireEvent(null, args);
            }
        }

        public static void PurgeAll<T>(bool asynchronous = true, Predicate<T>? predicate = null) where T : Purgeable
        {
            // No predicate means every instance of T; instances of other types fail the type test
            // and are skipped.
            predicate ??= _ => true;
            var args = new PurgeEventArgs(p => p is T t && predicate.Invoke(t));
            
            if(asynchronous)
            {
                Task.Factory.StartNew(() => m_PurgeSource.FireEvent(null, args));
            }
            else
            {
                m_PurgeSource.FireEvent(null, args);
            }
        }

        public bool CanScheduleAutoPurge { get; set; }

        protected Purgeable(bool canScheduleAutoPurge = true, bool startListeningToPurgeNotification = true)
        {
            CanScheduleAutoPurge = canScheduleAutoPurge;
            
            m_PurgeHandler = OnPurgeRequested;
            
            if(startListeningToPurgeNotification)
            {
                StartListeningToPurgeNotification();
            }
        }
        
        protected void StartListeningToPurgeNotification()
        {
            // Subscribing twice, or stopping when not subscribed, throws
            // InvalidOperationException.
            lock(m_PurgeHandler)
            {
                if(m_IsListeningToNotifications)
                {
                    throw new InvalidOperationException("The object is already listening to purge notifications");    
                }
                
                m_PurgeSource.Event   += m_PurgeHandler;
                
                m_IsListeningToNotifications = true;
            }
        }
        
        protected void StopListeningToPurgeNotification()
        {
            lock(m_PurgeHandler)
            {
                if(!m_IsListeningToNotifications)
                {
                    throw new InvalidOperationException("The object is already not listening to purge notifications");    
                }
                
                m_PurgeSource.Event   -= m_PurgeHandler;
                
                m_IsListeningToNotifications = false;
            }
        }
        
        void OnPurgeRequested(object? sender, PurgeEventArgs e)
        {
            // Instances for which the predicate returns false are left untouched.
            if(e.Predicate(this))
            {
                OnPurgeRequested();
            }
        }

        protected virtual void OnPurgeRequested()
        {
            Purge();
        }

        protected virtual void ScheduleAutoPurge()
        {
            // CompareExchange moves the flag from 0 to 1 for only one caller; the others return
            // while a purge is pending.
            if(CanScheduleAutoPurge && Interlocked.CompareExchange(ref m_PurgeScheduled, 1, 0) == 0)
            {
                Task.Factory.StartNew(
                        () =>
                        {
                            lock(m_AutoPurgeSyncRoot)
                            {
                                // Clearing the flag before purging lets a request made during this
                                // purge schedule another run, and the lock keeps those runs from
                                // overlapping.
                                Interlocked.Exchange(ref m_PurgeScheduled, 0);

                                PurgeAll(false);
                            }
                });
            }
        }

        class PurgeEventArgs : EventArgs
        {
            public Predicate<Purgeable> Predicate { get; private set; }

            public PurgeEventArgs(Predicate<Purgeable>? predicate = null)
            {
                // The default predicate accepts every instance.
                Predicate = predicate ?? (_ => true);
            }
        }
    }
}
