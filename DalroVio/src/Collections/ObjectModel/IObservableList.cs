using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using DalroVio.Interfaces;

namespace DalroVio.Collections.ObjectModel;

/// <summary>
/// Defines an indexed collection that announces its changes.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IObservableList<T> : IList<T>, IObservableCollection<T>
{
}

/// <summary>
/// Defines a non-generic indexed collection that announces its changes.
/// </summary>
public interface IObservableList : IList, INotifyCollectionChanged, INotifyPropertyChanged, INotifyPausable
{
}
