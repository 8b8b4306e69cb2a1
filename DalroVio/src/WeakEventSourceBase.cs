using System.Threading;
using System.Threading.Tasks;

namespace DalroVio;

/// <summary>
/// Base class for a weak event handler.  Strictly necessary due to those stacic members.
/// </summary>
public abstract class WeakEventSourceBase
{
    private static readonly object m_AutoPurgeSyncRoot = new object();
    /// <summary>
    /// These fields are static, so one pending flag is shared by every subclass and instance. While
    /// one purge is queued, other instances' requests are dropped.
    /// </summary>
    private static int m_PurgeScheduled;

    #region Protected methods

    /// <summary>
    /// Schedules a purge of all inactive <see cref="WeakEventSourceBase"/>
    /// </summary>
    protected void ScheduleAutoPurge()
    {
        if (Interlocked.CompareExchange(ref m_PurgeScheduled, 1, 0) == 0)
        {
            // Schedule for release later
            Task.Factory.StartNew(purgeSync);
        }

        void purgeSync()
        {
            lock (m_AutoPurgeSyncRoot)
            {
                // The flag is cleared before Purge so that requests made during it can schedule a
                // new run.
                Interlocked.Exchange(ref m_PurgeScheduled, 0);
                // Only the instance that scheduled the task runs its Purge; other instances whose
                // requests were dropped are not purged by this run.
                Purge();
            }
        }
    }

    /// <summary>
    /// Called by <see cref="ScheduleAutoPurge"/>, do the real purge work.
    /// </summary>
    protected abstract void Purge();

    #endregion
}
