/*
 * Wraps a CircularBuffer of value types in a reader-writer lock. Count and Peek take a read token,
 * while Clear, Dequeue, Discard and Enqueue take a write token. The using declaration disposes
 * each token when the call returns. Enumeration returns an enumerator that holds the read lock
 * until it is disposed, so writers wait while a foreach is in progress.
 */
namespace DalroVio.Collections;

using System.Threading;
using System.Collections.Generic;

using DalroVio.Extensions;

public class ThreadSafeCircularBuffer<T> : CircularBuffer<T>
    where T : struct
{
    private readonly ReaderWriterLockSlim m_lock;

    public override int Count
    {
        get
        {
            using var lockToken = m_lock.CreateReadToken();
            lockToken.Acquire();
            return base.Count;
        }
    }

    /// <summary>
    /// Exposes the lock so callers can take it themselves around a sequence of calls.
    /// </summary>
    public ReaderWriterLockSlim Lock
    {
        get { return m_lock; }
    }

    public ThreadSafeCircularBuffer()
        : this(512)
    {
    }

    /// <summary>
    /// Without a supplied lock, a new ReaderWriterLockSlim is created for this buffer. The
    /// overloads that take no size use 512.
    /// </summary>
    public ThreadSafeCircularBuffer(int size)
        : this(size, new ReaderWriterLockSlim())
    {
    }

    public ThreadSafeCircularBuffer(ReaderWriterLockSlim readWriteLock)
        : this(512, readWriteLock)
    {
    }

    public ThreadSafeCircularBuffer(int size, ReaderWriterLockSlim readWriteLock)
        : base(size)
    {
        m_lock = readWriteLock ?? throw new System.ArgumentNullException(nameof(readWriteLock));
    }

    /// <summary>
    /// Reaches the base enumeration directly. Calling GetEnumerator on this instance would return
    /// another locking enumerator instead of the items themselves.
    /// </summary>
    private IEnumerator<T> getBaseEnumerator()
    {
        return base.GetEnumerator();
    }

    public override void Clear()
    {
        using var lockToken = m_lock.CreateWriteToken();
        lockToken.Acquire();
        base.Clear();
    }

    public override int Dequeue(T[] buffer, int offset, int count)
    {
        using var lockToken = m_lock.CreateWriteToken();
        lockToken.Acquire();
        return base.Dequeue(buffer, offset, count);
    }

    public override int Discard(int count)
    {
        using var lockToken = m_lock.CreateWriteToken();
        lockToken.Acquire();
        return base.Discard(count);
    }

    public override void Enqueue(T[] buffer, int offset, int count)
    {
        using var lockToken = m_lock.CreateWriteToken();
        lockToken.Acquire();
        base.Enqueue(buffer, offset, count);
    }

    public override IEnumerator<T> GetEnumerator()
    {
        return new threadSafeEnumerator(this, m_lock);
    }

    public override T[] Peek(int count)
    {
        using var lockToken = m_lock.CreateReadToken();
        lockToken.Acquire();
        return base.Peek(count);
    }

    private class threadSafeEnumerator : ThreadSafeEnumerator<T>
    {
        public threadSafeEnumerator(IEnumerable<T> enumerable, ReaderWriterLockSlim readWriteLock)
            : base(enumerable, readWriteLock)
        {
        }

        /// <summary>
        /// The enumerable passed in is always this buffer, from GetEnumerator above, so the cast
        /// holds.
        /// </summary>
        protected override IEnumerator<T> GetEnumerator(IEnumerable<T> enumerable)
        {
            var threadSafeEnumerable = (ThreadSafeCircularBuffer<T>)enumerable;
            return threadSafeEnumerable.getBaseEnumerator();
        }
    }
}
