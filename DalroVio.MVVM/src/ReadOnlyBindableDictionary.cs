/*
 * Presents an observable dictionary as a read-only view whose own notices, and those of its Keys
 * and Values views, are raised on the UI thread. The dictionary overrides the two factory methods
 * so that its key and value views are the bindable nested types. Those types share one base that
 * marshals their notices, and differ only in whether they expose the items' Keys or Values. An
 * extension method creates the view from any IObservableDictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using DalroVio.Collections.ObjectModel;
using Caliburn.Micro;

namespace DalroVio.MVVM
{
    [Serializable]
    public class ReadOnlyBindableDictionary<TK, TV> : ReadOnlyObservableDictionary<TK, TV>
    {
        public ReadOnlyBindableDictionary(IObservableDictionary<TK, TV> dictionary)
            : base(dictionary)
        { }

        /// <summary>
        /// This view is passed as both the observable the keys view listens to and the dictionary
        /// whose items it reads.
        /// </summary>
        protected override SimpleDictionary<TK, TV>.BaseSimpleCollection<TK> InitKeysCollection()
        {
            return new BindableKeyCollection(this, this);
        }

        protected override SimpleDictionary<TK, TV>.BaseSimpleCollection<TV> InitValuesCollection()
        {
            return new BindableValueCollection(this, this);
        }

        /// <summary>
        /// Dictionary-level notices are marshalled the same way as the views' own, so bindings to
        /// the dictionary and to its Keys or Values all update on the UI thread.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            Execute.OnUIThread(() => base.OnCollectionChanged(e));
        }
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            Execute.OnUIThread(() => base.OnPropertyChanged(e));
        }

        /// <summary>
        /// Shared base for the keys and values views; it only moves their notices to the UI thread
        /// and leaves item access to GetCollection in each subclass.
        /// </summary>
        [Serializable]
        public abstract class BaseBindableCollection<T> : BaseObservableCollection<T>
        {
            protected BaseBindableCollection(IObservableDictionary<TK, TV> observable, SimpleDictionary<TK, TV> dictionary)
                : base(observable, dictionary)
            { }

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                Execute.OnUIThread(() => base.OnCollectionChanged(e));
            }
            protected override void OnPropertyChanged(PropertyChangedEventArgs e)
            {
                Execute.OnUIThread(() => base.OnPropertyChanged(e));
            }
        }
        [Serializable]
        public class BindableKeyCollection : BaseBindableCollection<TK>
        {
            public BindableKeyCollection(IObservableDictionary<TK, TV> observable, SimpleDictionary<TK, TV> dictionary)
                : base(observable, dictionary)
            { }

            protected override System.Collections.Generic.ICollection<TK> GetCollection()
            {
                return DictionaryItems.Keys;
            }
        }

        [Serializable]
        public class BindableValueCollection : BaseBindableCollection<TV>
        {
            public BindableValueCollection(IObservableDictionary<TK, TV> observable, SimpleDictionary<TK, TV> dictionary)
                : base(observable, dictionary)
            { }

            protected override System.Collections.Generic.ICollection<TV> GetCollection()
            {
                return DictionaryItems.Values;
            }
        }
    }

    public static class BindableDictionaryExtensions
    {
        public static ReadOnlyBindableDictionary<TK, TV> AsReadOnlyBindable<TK, TV>(this IObservableDictionary<TK, TV> dictionary)
        {
            return new ReadOnlyBindableDictionary<TK, TV>(dictionary);
        }
    }
}
