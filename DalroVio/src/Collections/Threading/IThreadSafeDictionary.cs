using System.Collections.Generic;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Defines a dictionary whose operations are guarded by its lock.
/// </summary>
public interface IThreadSafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IThreadSafeCollection<KeyValuePair<TKey, TValue>>
{
}
