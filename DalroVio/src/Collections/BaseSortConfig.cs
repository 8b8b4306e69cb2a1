using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DalroVio.Collections;

/// <summary>
/// Describes how a sequence of <typeparamref name="TSource" /> is ordered.
/// </summary>
public abstract class BaseSortConfig<TSource>
{
    /// <summary>
    /// Gets the sort direction; ascending unless set.
    /// </summary>
    public ListSortDirection Direction { get; init; } = ListSortDirection.Ascending;

    /// <summary>
    /// Orders the source sequence.
    /// </summary>
    public abstract IOrderedEnumerable<TSource> Sort(IEnumerable<TSource> source);
}
