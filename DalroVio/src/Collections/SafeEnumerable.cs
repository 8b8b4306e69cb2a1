using System.Collections;
using System.Collections.Generic;

namespace DalroVio.Collections;

/// <summary>
/// A readonly enumerator for an `IEnumerable` that locks an object prior to acquiring the enumerator and only releases the lock on disposal.
/// </summary>
/// <typeparam name="T">The type of `IEnumerable`.</typeparam>
public class SafeEnumerable<T> : IEnumerable<T>
{
    /// <summary>
    /// Wraps a sequence so that each enumeration holds the given lock until its enumerator is
    /// disposed.
    /// </summary>
    private readonly IEnumerable<T> m_inner;
    private readonly object m_lock;

    public SafeEnumerable(IEnumerable<T> inner, object @lock)
    {
        m_lock = @lock;
        m_inner = inner;
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<T> GetEnumerator()
    {
        // The inner enumerator is created before the lock is taken inside SafeEnumerator.
        return new SafeEnumerator<T>(m_inner.GetEnumerator(), m_lock);
    }
}
