using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace DalroVio.Collections;

/// <summary>
/// A read-once enumerator for an `IEnumerator` that locks an object prior to acquiring the enumerator and only releases the lock on disposal.
/// </summary>
/// <typeparam name="T">The type of `IEnumerator`.</typeparam>
public class SafeEnumerator<T> : IEnumerator<T>
{
    private readonly IEnumerator<T> m_inner;
    private readonly object m_lock;

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public T Current
    {
        get
        {
            return m_inner.Current;
        }
    }

    public SafeEnumerator(IEnumerator<T> inner, object @lock)
    {
        m_inner = inner;
        m_lock = @lock;
        // The lock is taken in the constructor and released only by Dispose, so an enumerator that
        // is never disposed keeps the monitor held.
        Monitor.Enter(m_lock);
    }

    public void Dispose()
    {
        // Monitor.Exit must run on the thread that created this enumerator, because Monitor locks
        // belong to a thread.
        Monitor.Exit(m_lock);
    }

    public bool MoveNext()
    {
        return m_inner.MoveNext();
    }

    public void Reset()
    {
        m_inner.Reset();
    }
}
