/*
 * Wraps a Queue<T> behind a ReaderWriterLockSlim so several threads can share it. Read-only
 * operations run under a read token and mutations under a write token, each created from m_lock
 * and acquired inside a using block. TryDequeue checks and removes under an upgradeable read, so
 * no other writer can empty the queue in between. Several collections can share one lock through
 * the constructor, and Lock exposes it so callers can group calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Extensions;
using DalroVio.Threading;

namespace DalroVio.Collections.Threading;

[Serializable]
public class ThreadSafeQueue<T>
    : BaseLinqOverridable<T>, IThreadSafeCollection, IThreadSafeReadOnlyCollection<T>
{
    /// <summary>
    /// Not serialized; OnDeserialized builds a fresh lock, so a lock shared through the constructor
    /// is no longer shared after a round trip.
    /// </summary>
    [NonSerialized]
    private ReaderWriterLockSlim m_lock;

    int ICollection.Count => Count;
    bool ICollection.IsSynchronized => ((ICollection)Queue).IsSynchronized;
    /// <summary>
    /// This SyncRoot belongs to the inner Queue&lt;T&gt;, not to m_lock, so locking on it does not
    /// exclude this class's own methods.
    /// </summary>
    object ICollection.SyncRoot => ((ICollection)Queue).SyncRoot;

    public virtual int Count
    {
        get
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();
                return Queue.Count;
            }
        }
    }

    /// <summary>
    /// Callers can hold this lock across several calls, for example a Count check followed by
    /// Dequeue.
    /// </summary>
    public ReaderWriterLockSlim Lock => m_lock;

    protected override IEnumerable<T> EnumerableItems => Queue;
    public virtual bool IsReadOnly => false;

    protected Queue<T> Queue { get; }

    public ThreadSafeQueue()
        : this(new ReaderWriterLockSlim())
    { }

    public ThreadSafeQueue(IEnumerable<T> items)
        : this(items, new ReaderWriterLockSlim())
    { }

    /// <summary>
    /// Passing the same ReaderWriterLockSlim to several collections makes all of them take turns on
    /// one lock.
    /// </summary>
    public ThreadSafeQueue(ReaderWriterLockSlim readWriteLock)
        : this(null, readWriteLock)
    { }

    public ThreadSafeQueue(IEnumerable<T>? items, ReaderWriterLockSlim readWriteLock)
    {
        m_lock = readWriteLock;
        // A null items gives an empty queue instead of an exception.
        Queue = items != null ? new Queue<T>(items) : new Queue<T>();
    }

    [System.Runtime.Serialization.OnDeserialized]
    private void OnDeserialized(System.Runtime.Serialization.StreamingContext c)
    {
        // Serialization skips m_lock, so it must be recreated before any method tries to take a
        // token.
        m_lock = new ReaderWriterLockSlim();
    }

    public void Clear()
    {
        using (WriteLockToken token = m_lock.CreateWriteToken())
        {
            token.Acquire();
            Queue.Clear();
        }
    }

    public bool Contains(T item)
    {
        using (ReadLockToken token = m_lock.CreateReadToken())
        {
            token.Acquire();
            return Queue.Contains(item);
        }
    }

    public T Dequeue()
    {
        using (WriteLockToken token = m_lock.CreateWriteToken())
        {
            token.Acquire();
            // On an empty queue Queue<T>.Dequeue throws InvalidOperationException; TryDequeue
            // avoids this.
            return Queue.Dequeue();
        }
    }

    public void Enqueue(T item)
    {
        using (WriteLockToken token = m_lock.CreateWriteToken())
        {
            token.Acquire();
            Queue.Enqueue(item);
        }
    }

    public T Peek()
    {
        using (ReadLockToken token = m_lock.CreateReadToken())
        {
            token.Acquire();
            return Queue.Peek();
        }
    }

    public bool TryDequeue([MaybeNullWhen(false)] out T item)
    {
        // Upgradeable read mode admits only one holder and excludes writers, so the count cannot
        // change before the dequeue.
        using (UpgradeableReadLockToken token = m_lock.CreateUpgradeableReadToken())
        {
            token.Acquire();

            if (Queue.Count > 0)
            {
                // Dequeue takes the write lock while the upgradeable read is still held, upgrading
                // instead of releasing first.
                item = Dequeue();
                return true;
            }
            else
            {
                item = default;
                return false;
            }
        }
    }

    public bool TryPeek([MaybeNullWhen(false)] out T item)
    {
        using (ReadLockToken token = m_lock.CreateReadToken())
        {
            token.Acquire();

            if (Queue.Count > 0)
            {
                item = Queue.Peek();
                return true;
            }
            else
            {
                item = default;
                return false;
            }
        }
    }

    public void CopyTo(Array array, int index)
    {
        using (ReadLockToken token = m_lock.CreateReadToken())
        {
            token.Acquire();
            ((ICollection)Queue).CopyTo(array, index);
        }
    }

    IEnumerator IThreadSafeEnumerable.GetUnsafeEnumerator()
    {
        return GetUnsafeEnumerator();
    }

    public override IEnumerator<T> GetEnumerator()
    {
        // Being an iterator, this takes the read lock on the first MoveNext and keeps it until
        // enumeration ends or the enumerator is disposed, which blocks writers meanwhile.
        using (ReadLockToken token = m_lock.CreateReadToken())
        {
            token.Acquire();

            foreach (T item in Queue)
                yield return item;
        }
    }

    /// <summary>
    /// Takes no lock; the caller must hold Lock or accept a concurrent change breaking the
    /// enumeration.
    /// </summary>
    public IEnumerator<T> GetUnsafeEnumerator()
    {
        return Queue.GetEnumerator();
    }
}
