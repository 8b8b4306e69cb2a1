using System.Collections.Generic;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Defines a read-only indexed view whose reads are guarded by the lock of the list it shows.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IThreadSafeReadOnlyList<out T> : IReadOnlyList<T>, IThreadSafeReadOnlyCollection<T>
{
}
