namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Defines an enumerable that provides its own Select implementations
/// </summary>
public interface IOverrideSelect<out T> : IEnumerable<T>
{
    /// <summary>
    /// This overload passes each item's zero-based index as the second argument.
    /// </summary>
    IEnumerable<TResult> Select<TResult>(Func<T, int, TResult> selector);

    IEnumerable<TResult> Select<TResult>(Func<T, TResult> selector);
}
