using System.Collections.Generic;

namespace DalroVio.Collections.ObjectModel;

/// <summary>
/// Defines a read-only collection that announces the changes made to it by its owner.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IReadOnlyObservableCollection<out T> : IReadOnlyCollection<T>, IObservableEnumerable<T>
{
}
