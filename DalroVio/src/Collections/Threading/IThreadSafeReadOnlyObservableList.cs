using DalroVio.Collections.ObjectModel;

namespace DalroVio.Collections.Threading;

/// <summary>
/// Defines a read-only observable indexed view whose reads are guarded by the lock of the list it
/// shows.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IThreadSafeReadOnlyObservableList<out T> : IReadOnlyObservableList<T>, IThreadSafeReadOnlyList<T>, IThreadSafeReadOnlyObservableCollection<T>
{
}
