namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Defines an enumerable that provides its own Where implementations
/// </summary>
public interface IOverrideWhere<out T> : IEnumerable<T>
{
    /// <summary>
    /// When the static type is this interface, these members win over the LINQ extensions.
    /// </summary>
    IEnumerable<T> Where(Func<T, bool> predicate);

    IEnumerable<T> Where(Func<T, int, bool> predicate);
}
