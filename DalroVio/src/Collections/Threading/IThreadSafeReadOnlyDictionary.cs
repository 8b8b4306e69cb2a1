using System.Collections.Generic;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Defines a read-only dictionary view whose reads are guarded by the lock of the dictionary it
/// shows.
/// </summary>
public interface IThreadSafeReadOnlyDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>, IThreadSafeReadOnlyCollection<KeyValuePair<TKey, TValue>>
{
}
