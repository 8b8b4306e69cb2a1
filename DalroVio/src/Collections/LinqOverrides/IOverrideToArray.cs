namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Defines an enumerable that provides its own ToArray implementation
/// </summary>
public interface IOverrideToArray<out T> : IEnumerable<T>
{
    /// <summary>
    /// When the static type is this interface, this member wins over the LINQ extension.
    /// </summary>
    T[] ToArray();
}
