using System.Collections.Generic;

namespace DalroVio.Collections.ObjectModel;

/// <summary>
/// Defines a collection that announces its changes.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IObservableCollection<T> : ICollection<T>, IObservableEnumerable<T>
{
}
