/*
 * Enumerates a sequence under a read lock that is taken lazily on the first MoveNext, Reset or
 * Current access and released on disposal. The thread that took the lock is recorded, because a
 * ReaderWriterLockSlim read lock can only be exited by the thread that entered it. Disposal from
 * any other thread leaves the lock held and, in DEBUG builds, fails an assertion. Subclasses
 * override GetEnumerator to choose the inner enumerator that is used once the lock is held.
 */
namespace DalroVio.Collections;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

using DalroVio.Extensions;
using DalroVio.BaseImplementations;

public class ThreadSafeEnumerator<T> : DisposableBase, IEnumerator<T>
{
    private readonly ReaderWriterLockSlim m_lock;
    private readonly IEnumerable<T> m_enumerable;

    /// <summary>
    /// Null until the lock is first acquired and set back to null on disposal. EnsureLockAcquired
    /// tests this null state to decide whether to lock.
    /// </summary>
    private IEnumerator<T>? m_enumerator;

    private bool m_needsRelinquish;
    private Thread? m_owner;

    object IEnumerator.Current
    {
        get { return Current!; }
    }

    public virtual T Current
    {
        get
        {
            EnsureLockAcquired();

            if (null == m_enumerator) throw new InvalidOperationException("Enumerator is null");

            return m_enumerator.Current;
        }
    }

    public ThreadSafeEnumerator(IEnumerable<T> enumerable, ReaderWriterLockSlim readWriteLock)
    {
        m_lock = readWriteLock ?? throw new ArgumentNullException(nameof(readWriteLock));
        m_enumerable = enumerable ?? throw new ArgumentNullException(nameof(enumerable));
    }

    protected override void DisposeUnmanagedResources()
    {
        EnsureLockRelinquished();

        var enumerator = m_enumerator;
        if (null != enumerator)
        {
            m_enumerator = null;
            enumerator.Dispose();
        }

        base.DisposeUnmanagedResources();
    }

    /// <summary>
    /// Synchronized locks on this instance, so two threads touching a fresh enumerator cannot both
    /// enter the read lock and each create an inner enumerator.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    protected void EnsureLockAcquired()
    {
        if (null == m_enumerator)
        {
            m_needsRelinquish = m_lock.EnterReadLockSafe();

            Debug.Assert(m_needsRelinquish);

            m_owner = Thread.CurrentThread;
            // The inner enumerator is created only after the read lock is held, so its whole walk
            // happens under the lock.
            m_enumerator = GetEnumerator(m_enumerable);
        }
    }

    /// <summary>
    /// Exits the read lock only on the recorded thread and only once, because m_needsRelinquish is
    /// cleared before ExitReadLock is called.
    /// </summary>
    protected void EnsureLockRelinquished()
    {
        var currentOwner = m_owner;
        if (currentOwner == Thread.CurrentThread)
        {
            if (m_needsRelinquish)
            {
                m_needsRelinquish = false;
                m_lock.ExitReadLock();
            }

            m_owner = null;
        }
        else if (null != currentOwner)
        {
            // Ownership belongs to another thread, so the lock stays held and only the DEBUG
            // assertion reports the two thread ids.
            SignalCannotRelinquish(currentOwner);
        }
    }

    protected virtual IEnumerator<T> GetEnumerator(IEnumerable<T> enumerable)
    {
        return enumerable.GetUnsafeEnumerator();
    }

    [Conditional("DEBUG")]
    protected void SignalCannotRelinquish(Thread owner)
    {
        Debug.Assert(
            owner == Thread.CurrentThread,
            string.Format("Originaly owned by thread {0} but current thread is {1}",
                owner.ManagedThreadId,
                Thread.CurrentThread.ManagedThreadId));
    }

    [Conditional("DEBUG")]
    protected void SignalRelinquished()
    {
        Debug.Assert(
            ReferenceEquals(m_owner, Thread.CurrentThread),
            string.Format("Originaly owned by thread {0} but current thread is {1}",
                m_owner?.ManagedThreadId,
                Thread.CurrentThread.ManagedThreadId));
    }

    public virtual bool MoveNext()
    {
        EnsureLockAcquired();

        if (null == m_enumerator) throw new InvalidOperationException("Enumerator is null");

        return m_enumerator.MoveNext();
    }

    public virtual void Reset()
    {
        EnsureLockAcquired();

        if (null == m_enumerator) throw new InvalidOperationException("Enumerator is null");

        m_enumerator.Reset();
    }
}
