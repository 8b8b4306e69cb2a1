using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DalroVio.Collections;

#region Sort Configuration

/// <summary>
/// Sorts the elements by themselves, using the identity key.
/// </summary>
public class SortConfig<TSource> : SortConfig<TSource, TSource>
{
    public SortConfig()
        : base(x => x)
    {
    }
}

public class SortConfig<TSource, TKey>
    : BaseSortConfig<TSource>
{
    /// <summary>
    /// Gets the key selector used for sorting elements.
    /// </summary>
    public Func<TSource, TKey> KeySelector { get; }

    /// <summary>
    /// Gets the comparer used for sorting elements.
    /// </summary>
    public IComparer<TKey>? Comparer { get; init; }

    public SortConfig(Func<TSource, TKey> keySelector)
    {
        KeySelector = keySelector ?? throw new ArgumentNullException(nameof(keySelector));
    }

    /// <summary>
    /// Performs the sorting operation on the specified enumerable source.
    /// </summary>
    /// <param name="source">The source enumerable to be sorted.</param>
    /// <returns>An ordered enumerable containing the sorted elements.</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public override IOrderedEnumerable<TSource> Sort(IEnumerable<TSource> source)
    {
        // Without a comparer, OrderBy uses Comparer<TKey>.Default. The sort is stable, so equal
        // keys keep their source order.
        IOrderedEnumerable<TSource> query = Direction switch
        {
            ListSortDirection.Ascending => Comparer != null ? source.OrderBy(KeySelector, Comparer) : source.OrderBy(KeySelector),
            ListSortDirection.Descending => Comparer != null ? source.OrderByDescending(KeySelector, Comparer) : source.OrderByDescending(KeySelector),
            _ => throw new ArgumentOutOfRangeException(),
        };

        // The query is deferred, so the key selector runs when the result is enumerated, not when
        // Sort is called.
        return query;
    }
}

#endregion Sort Configuration
