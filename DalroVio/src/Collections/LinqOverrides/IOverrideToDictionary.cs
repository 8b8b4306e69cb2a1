namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Defines an enumerable that provides its own ToDictionary implementation
/// </summary>
public interface IOverrideToDictionary<out T> : IEnumerable<T>
{
    /// <summary>
    /// When the static type is this interface, this member wins over the LINQ extension.
    /// </summary>
    Dictionary<TKey, TElement> ToDictionary<TKey, TElement>(Func<T, TKey> keySelector, Func<T, TElement> elementSelector);
}
