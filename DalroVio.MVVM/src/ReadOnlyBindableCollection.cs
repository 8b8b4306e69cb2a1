/*
 * Wraps an observable list as a read-only view whose collection and property notices are raised on
 * the UI thread, so handlers run there whichever thread changed the source list. An extension
 * method builds the view from an IObservableList.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using DalroVio.Collections.ObjectModel;
using Caliburn.Micro;

namespace DalroVio.MVVM
{
    public class ReadOnlyBindableCollection<T> : SimpleReadOnlyObservableCollection<T>
    {
        public ReadOnlyBindableCollection(System.Collections.ObjectModel.ObservableCollection<T> collection)
            : base(collection)
        { }
        public ReadOnlyBindableCollection(IObservableList<T> collection)
            : base(collection)
        { }

        protected ReadOnlyBindableCollection(IList<T> collection, INotifyCollectionChanged collectionChanged, INotifyPropertyChanged propertyChanged)
            : base(collection, collectionChanged, propertyChanged)
        { }

        /// <summary>
        /// The base raise runs inside the marshalled callback, so handlers see the event on the UI
        /// thread rather than on the thread that changed the source.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            Execute.OnUIThread(() => base.OnCollectionChanged(e));
        }
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            Execute.OnUIThread(() => base.OnPropertyChanged(e));
        }
    }

    public static class IObservableListExtensions
    {
        public static ReadOnlyBindableCollection<T> AsReadOnlyBindable<T>(this IObservableList<T> list)
        {
            return new ReadOnlyBindableCollection<T>(list);
        }
    }
}
