using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using DalroVio.Interfaces;

namespace DalroVio.Collections.ObjectModel;

/// <summary>
/// Defines a sequence that announces its changes through collection and property notices.
/// </summary>
/// <typeparam name="T">The type of the items</typeparam>
public interface IObservableEnumerable<out T> : IEnumerable<T>, INotifyCollectionChanged, INotifyPropertyChanged, INotifyPausable
{
}
