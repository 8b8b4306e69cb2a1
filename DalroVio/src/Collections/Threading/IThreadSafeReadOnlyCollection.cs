using System.Collections.Generic;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Defines a read-only view whose reads are guarded by the lock of the collection it shows.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IThreadSafeReadOnlyCollection<out T> : IReadOnlyCollection<T>, IThreadSafeEnumerable<T>
{
}
