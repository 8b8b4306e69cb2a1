namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Defines an enumerable that provides its own Last and LastOrDefault implementations
/// </summary>
public interface IOverrideLast<out T> : IEnumerable<T>
{
    /// <summary>
    /// When the static type is this interface, these members are called instead of the LINQ
    /// extensions.
    /// </summary>
    T Last();

    T Last(Func<T, bool> predicate);

    T LastOrDefault();

    T LastOrDefault(Func<T, bool> predicate);
}
