using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Read-only observable view over a <see cref="ThreadSafeObservableCollection{T}" />: reads go to
/// the collection, which takes its own lock, and its notices are passed on with this view as
/// sender.
/// </summary>
[DebuggerDisplay("Count = {Count}")]
public class ThreadSafeReadOnlyObservableCollection<T> : SimpleReadOnlyObservableCollection<T>, IThreadSafeReadOnlyObservableList<T>
{
    private readonly ThreadSafeObservableCollection<T> m_source;

    public ThreadSafeReadOnlyObservableCollection(ThreadSafeObservableCollection<T> source)
        : base(source)
    {
        m_source = source;
    }

    public ReaderWriterLockSlim Lock => m_source.Lock;

    IEnumerator IThreadSafeEnumerable.GetUnsafeEnumerator() => GetUnsafeEnumerator();

    /// <summary>
    /// Takes no lock; the caller holds <see cref="Lock" /> while using it.
    /// </summary>
    public IEnumerator<T> GetUnsafeEnumerator() => m_source.GetUnsafeEnumerator();
}
