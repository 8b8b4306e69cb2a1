using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DalroVio.Collections.ObjectModel;

/// <summary>
/// Read-only view over a dictionary; the dictionary is wrapped, not copied, so changes made to it
/// through other references still show here, while every mutator of this view throws
/// <see cref="NotSupportedException" />.
/// </summary>
[Serializable]
[DebuggerDisplay("Count = {Count}")]
public class ReadOnlyDictionary<TKey, TValue> : SimpleDictionary<TKey, TValue>
{
    public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
        : base(dictionary, false)
    { }

    public sealed override bool IsReadOnly => true;

    public override TValue this[TKey key]
    {
        get => base[key];
        set => throw new NotSupportedException();
    }

    public override void Add(TKey key, TValue value) => throw new NotSupportedException();

    public override void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items) => throw new NotSupportedException();

    public override void Clear() => throw new NotSupportedException();

    public override bool Remove(TKey key) => throw new NotSupportedException();

    public override void RemoveRange(IEnumerable<KeyValuePair<TKey, TValue>> items) => throw new NotSupportedException();
}
