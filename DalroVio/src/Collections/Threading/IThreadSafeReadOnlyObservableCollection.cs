using DalroVio.Collections.ObjectModel;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Defines a read-only observable view whose reads are guarded by the lock of the collection it
/// shows.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IThreadSafeReadOnlyObservableCollection<out T> : IReadOnlyObservableCollection<T>, IThreadSafeReadOnlyCollection<T>
{
}
