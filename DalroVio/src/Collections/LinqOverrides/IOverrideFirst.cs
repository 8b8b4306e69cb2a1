namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Defines an enumerable that provides its own First and FirstOrDefault implementations
/// </summary>
public interface IOverrideFirst<out T> : IEnumerable<T>
{
    /// <summary>
    /// When the static type is this interface, these members are called instead of the LINQ
    /// extensions.
    /// </summary>
    T First();

    T First(Func<T, bool> predicate);

    T FirstOrDefault();

    T FirstOrDefault(Func<T, bool> predicate);
}
