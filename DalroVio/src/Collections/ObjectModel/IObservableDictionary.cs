using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using DalroVio.Interfaces;

namespace DalroVio.Collections.ObjectModel;

/// <summary>
/// Defines a dictionary that announces its changes.
/// </summary>
public interface IObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged, INotifyPausable
{
}
