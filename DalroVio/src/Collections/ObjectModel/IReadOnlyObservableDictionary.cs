using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using DalroVio.Interfaces;

namespace DalroVio.Collections.ObjectModel;

/// <summary>
/// A read-only dictionary that tells its changes.
/// </summary>
public interface IReadOnlyObservableDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged, INotifyPausable
{
}
