namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Defines an enumerable that provides its own ToList implementation
/// </summary>
public interface IOverrideToList<T> : IEnumerable<T>
{
    /// <summary>
    /// T is invariant here because List&lt;T&gt; is, unlike the covariant sibling interfaces.
    /// </summary>
    List<T> ToList();
}
