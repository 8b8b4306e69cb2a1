namespace DalroVio.Collections.LinqOverrides;

/// <summary>
/// Marks an enumerable that answers LINQ-style queries itself (see the IOverride* interfaces).
/// </summary>
public interface IOverrideLinq<out T> : IEnumerable<T>
{
}
