using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;

using DalroVio.Collections.LinqOverrides;

namespace DalroVio.Collections.ObjectModel
{
    /// <summary>
    /// Read-only observable list whose items are produced by a function of an observed source
    /// (<see cref="GetItems" />); the source's notices are passed on through
    /// <see cref="OnCollectionChanged" /> and <see cref="OnPropertyChanged" />, which derived types
    /// override to recompute or reshape them.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    [DebuggerDisplay("Count = {Count}")]
    public abstract class BaseFunctionObservableCollection<T> :
        BaseLinqOverridable<T>,
        IObservableList<T>,
        IReadOnlyList<T>,
        IDisposable
    {
        private readonly INotifyCollectionChanged m_collectionChanged;
        private readonly INotifyPropertyChanged m_propertyChanged;
        private bool m_isNotifying = true;

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// While false, notices are dropped, not queued; call <see cref="Refresh" /> after resuming.
        /// </summary>
        public bool IsNotifying
        {
            get => m_isNotifying;
            set => m_isNotifying = value;
        }

        protected BaseFunctionObservableCollection(INotifyCollectionChanged collectionChanged, INotifyPropertyChanged propertyChanged)
        {
            m_collectionChanged = collectionChanged ?? throw new ArgumentNullException(nameof(collectionChanged));
            m_propertyChanged = propertyChanged ?? throw new ArgumentNullException(nameof(propertyChanged));

            m_collectionChanged.CollectionChanged += handleCollectionChanged;
            m_propertyChanged.PropertyChanged += handlePropertyChanged;
        }

        /// <summary>
        /// Gets the items this collection shows.
        /// </summary>
        protected abstract IList<T> GetItems();

        protected override IEnumerable<T> EnumerableItems => GetItems();

        public int Count => GetItems().Count;

        public bool IsReadOnly => true;

        public T this[int index] => GetItems()[index];

        T IList<T>.this[int index]
        {
            get => this[index];
            set => throw new NotSupportedException();
        }

        public bool Contains(T item) => GetItems().Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => GetItems().CopyTo(array, arrayIndex);

        public int IndexOf(T item) => GetItems().IndexOf(item);

        public override IEnumerator<T> GetEnumerator() => GetItems().GetEnumerator();

        void ICollection<T>.Add(T item) => throw new NotSupportedException();

        void ICollection<T>.Clear() => throw new NotSupportedException();

        void IList<T>.Insert(int index, T item) => throw new NotSupportedException();

        bool ICollection<T>.Remove(T item) => throw new NotSupportedException();

        void IList<T>.RemoveAt(int index) => throw new NotSupportedException();

        private void handleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => OnCollectionChanged(e);

        private void handlePropertyChanged(object sender, PropertyChangedEventArgs e) => OnPropertyChanged(e);

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!IsNotifying)
            {
                return;
            }

            CollectionChanged?.Invoke(this, e);
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!IsNotifying)
            {
                return;
            }

            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises Count, indexer and Reset notices so listeners re-read every item.
        /// </summary>
        public virtual void Refresh()
        {
            OnPropertyChanged(CollectionConstants.CountArgs);
            OnPropertyChanged(CollectionConstants.IndexerArgs);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Detaches from the observed source.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_collectionChanged.CollectionChanged -= handleCollectionChanged;
                m_propertyChanged.PropertyChanged -= handlePropertyChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
