/*
 * Gives a read-only dictionary view over a thread-safe dictionary. The wrapped dictionary is
 * passed to SimpleDictionary, and reads and enumeration go through it. Every mutating member,
 * including the indexer setter, throws NotSupportedException. The lock and unsafe enumerator come
 * straight from the wrapped dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Collections.Threading;

public class ThreadSafeReadOnlyDictionary<TKey, TValue> : SimpleDictionary<TKey, TValue>,
    IThreadSafeReadOnlyDictionary<TKey, TValue>
{
    /// <summary>
    /// Returns the wrapped dictionary's own lock, so locking here also excludes writers using that
    /// dictionary directly.
    /// </summary>
    public ReaderWriterLockSlim Lock => ((IThreadSafeDictionary<TKey, TValue>)Items).Lock;
    public sealed override bool IsReadOnly => true;

    /// <summary>
    /// A plain IDictionary is first wrapped in a new ThreadSafeDictionary so Lock and
    /// GetUnsafeEnumerator have a thread-safe source.
    /// </summary>
    public ThreadSafeReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
        : this(new ThreadSafeDictionary<TKey, TValue>(dictionary))
    { }

    public ThreadSafeReadOnlyDictionary(IThreadSafeDictionary<TKey, TValue> dictionary)
        : base(dictionary, false)
    { }

    #region Dictionary Members

    /// <exception cref="NotSupportedException">
    /// The current object is read-only</exception>
    public override void Add(TKey key, TValue value)
    {
        throw new NotSupportedException();
    }

    /// <exception cref="NotSupportedException">
    /// The current object is read-only</exception>
    public override void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
    {
        throw new NotSupportedException();
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    public override void Clear()
    {
        throw new NotSupportedException();
    }

    /// <exception cref="NotSupportedException">
    /// The property is set, the collection is read-only</exception>
    public override TValue this[TKey key]
    {
        // Reads defer to the base class; only assignment is blocked.
        get => base[key];
        set => throw new NotSupportedException();
    }

    /// <exception cref="NotSupportedException">
    /// The current object is read-only</exception>
    public override bool Remove(TKey key)
    {
        throw new NotSupportedException();
    }

    /// <exception cref="NotSupportedException">
    /// The current object is read-only</exception>
    public override void RemoveRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
    {
        throw new NotSupportedException();
    }

    #endregion

    #region Private Members

    IEnumerator IThreadSafeEnumerable.GetUnsafeEnumerator()
    {
        return GetUnsafeEnumerator();
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetUnsafeEnumerator()
    {
        // Takes no lock here; the caller must hold Lock while enumerating.
        return ((IThreadSafeDictionary<TKey, TValue>)Items).GetUnsafeEnumerator();
    }

    #endregion
}
