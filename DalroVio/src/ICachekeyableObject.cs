using System.Collections;

namespace DalroVio;

/// <summary>
/// Interface for objects that expose keys to be cached by
/// </summary>
public interface ICachekeyableObject
{
    /// <summary>
    /// Gets the cache keys.
    /// </summary>
    IEnumerable CacheKeys { get; }
}
