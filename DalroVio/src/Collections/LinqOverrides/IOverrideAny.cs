namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Defines an enumerable that provides its own Any implementations
/// </summary>
public interface IOverrideAny<out T> : IEnumerable<T>
{
    /// <summary>
    /// When the static type is this interface, this member is called instead of the LINQ extension.
    /// </summary>
    bool Any();

    bool Any(Func<T, bool> predicate);
}
