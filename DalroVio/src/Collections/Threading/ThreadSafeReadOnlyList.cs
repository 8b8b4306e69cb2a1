using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using DalroVio.Collections.LinqOverrides;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Read-only facade over a ThreadSafeList; every member forwards to it, so locking is done by the
/// inner list, and writes that reach that list through other references still show here.
/// </summary>
[Serializable]
[System.Diagnostics.DebuggerDisplay("Count = {Count}")]
public class ThreadSafeReadOnlyList<T> : BaseLinqOverridable<T>, IList<T>, IList, IReadOnlyList<T>,
    IThreadSafeList<T>, IThreadSafeReadOnlyList<T>, IThreadSafeList
{
    private readonly ThreadSafeList<T> m_items;

    #region ICollection Members

    /// <summary>
    /// Reports true because every access goes through the inner list's lock.
    /// </summary>
    bool ICollection.IsSynchronized => true;
    /// <summary>
    /// This is the inner list's SyncRoot, not Lock; locking it does not exclude threads that use
    /// the reader/writer lock.
    /// </summary>
    object ICollection.SyncRoot => ((ICollection)m_items).SyncRoot;

    #endregion

    #region IList Members

    public int Count => m_items.Count;
    public bool IsReadOnly => true;
    bool IList.IsFixedSize => ((IList)m_items).IsFixedSize;
    public ReaderWriterLockSlim Lock => m_items.Lock;

    protected override IEnumerable<T> EnumerableItems => m_items;

    #endregion

    #region Constructors

    public ThreadSafeReadOnlyList()
        : this(new ThreadSafeList<T>())
    {
    }

    /// <summary>
    /// Copies into a new list with its own lock, so later changes to the argument are not seen
    /// here.
    /// </summary>
    public ThreadSafeReadOnlyList(IList<T> list)
        : this(new ThreadSafeList<T>(list, new ReaderWriterLockSlim(), false))
    {
    }

    /// <summary>
    /// Wraps the given list without copying, so its lock and contents are shared with every other
    /// holder of that list.
    /// </summary>
    public ThreadSafeReadOnlyList(ThreadSafeList<T> list)
    {
        m_items = list ?? throw new ArgumentNullException(nameof(list));
    }

    #endregion

    #region IList Members

    /// <exception cref="NotSupportedException">
    /// The property is set. The collection is read-only.</exception>
    object IList.this[int index]
    {
        get => this[index];
        set => throw new NotSupportedException("The collection is read-only");
    }

    /// <exception cref="NotSupportedException">
    /// The property is set. The collection is read-only.</exception>
    T IList<T>.this[int index]
    {
        get => this[index];
        set => throw new NotSupportedException("The collection is read-only");
    }

    public int FindIndex(Predicate<T> match)
    {
        return m_items.FindIndex(match);
    }

    public int FindIndex(int startIndex, Predicate<T> match)
    {
        return m_items.FindIndex(startIndex, match);
    }

    public int FindIndex(int startIndex, int count, Predicate<T> match)
    {
        return m_items.FindIndex(startIndex, count, match);
    }

    /// <exception cref="ArgumentOutOfRangeException">
    /// <c>index</c> is less than zero.
    /// <para>- or -</para>
    /// <para><c>index</c> is greater than or equal to the value of the <see cref="Count"/> property.</para>
    /// </exception>
    public T this[int index] => m_items[index];

    public void CopyTo(Array array, int index)
    {
        ((ICollection)m_items).CopyTo(array, index);
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    int IList.Add(object value)
    {
        throw new NotSupportedException("The collection is read-only");
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    void IList.Clear()
    {
        throw new NotSupportedException("The collection is read-only");
    }

    bool IList.Contains(object? value)
    {
        // A null or wrongly typed value is cast directly; a value of another type throws
        // InvalidCastException rather than returning false.
        return Contains((T)value!);
    }

    int IList.IndexOf(object? value)
    {
        // As with Contains, a value of another type throws InvalidCastException instead of
        // returning -1.
        return IndexOf((T)value!);
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    void IList.Insert(int index, object? value)
    {
        throw new NotSupportedException("The collection is read-only");
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    void IList.Remove(object? value)
    {
        throw new NotSupportedException("The collection is read-only");
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    void IList.RemoveAt(int index)
    {
        throw new NotSupportedException("The collection is read-only");
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    void ICollection<T>.Add(T item)
    {
        throw new NotSupportedException("The collection is read-only");
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    void ICollection<T>.Clear()
    {
        throw new NotSupportedException("The collection is read-only");
    }

    public bool Contains(T item)
    {
        return m_items.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        m_items.CopyTo(array, arrayIndex);
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    bool ICollection<T>.Remove(T item)
    {
        throw new NotSupportedException("The collection is read-only");
    }

    /// <summary>
    /// Returns the inner list's enumerator, so it follows the same locking rules as enumerating
    /// that list.
    /// </summary>
    public override IEnumerator<T> GetEnumerator()
    {
        return m_items.GetEnumerator();
    }

    public int IndexOf(T item)
    {
        return m_items.IndexOf(item);
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    void IList<T>.Insert(int index, T item)
    {
        throw new NotSupportedException("The collection is read-only");
    }

    /// <exception cref="NotSupportedException">
    /// The collection is read-only.</exception>
    void IList<T>.RemoveAt(int index)
    {
        throw new NotSupportedException("The collection is read-only");
    }

    #endregion

    #region Private Members

    IEnumerator IThreadSafeEnumerable.GetUnsafeEnumerator()
    {
        return GetUnsafeEnumerator();
    }

    /// <summary>
    /// Takes no lock; the caller must hold Lock for the whole enumeration, or concurrent writes to
    /// the inner list can make it throw.
    /// </summary>
    public IEnumerator<T> GetUnsafeEnumerator()
    {
        return m_items.GetUnsafeEnumerator();
    }

    #endregion
}
