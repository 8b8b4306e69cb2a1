namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Defines an enumerable that provides its own All implementation
/// </summary>
public interface IOverrideAll<out T> : IEnumerable<T>
{
    /// <summary>
    /// When the static type is this interface, this member wins over the LINQ extension.
    /// </summary>
    bool All(Func<T, bool> predicate);
}
