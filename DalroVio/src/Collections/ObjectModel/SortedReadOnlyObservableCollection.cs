using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections;
using System.Linq;

using DalroVio.Extensions;

namespace DalroVio.Collections.ObjectModel
{
    /// <summary>
    /// Simple implementation of an observable collection that auto-sorts its contents using the specified configuration.
    /// </summary>
    /// <typeparam name="TSource">The type of the source.</typeparam>
    public class SortedReadOnlyObservableCollection<TSource> : BaseFunctionObservableCollection<TSource>
    {
        /// <summary>
        /// This is the live source and is never copied; each re-sort enumerates it again.
        /// </summary>
        readonly IEnumerable<TSource> m_unsortedItems;
        /// <summary>
        /// This holds the cached sorted snapshot, which is rebuilt lazily only when
        /// m_updateRequired is set or the cache is null.
        /// </summary>
        IList<TSource> m_sortedItems;
        /// <summary>
        /// Any collection or property change on the source sets this flag, so the next read of the
        /// items triggers a full re-sort.
        /// </summary>
        bool m_updateRequired;
        
        /// <summary>
        /// Indicates that if the underlying list implements the <see cref="IDisposable" />
        /// interface, it should also be disposed.
        /// </summary>
        public bool ShouldDisposeObservedList { get; set; }

        /// <summary>
        /// Returns the sort mode which is used by this collection.
        /// </summary>
        public BaseSortConfig<TSource> SortMode { get; }

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SortedReadOnlyObservableCollection{TSource}"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="sortMode">The sort mode.</param>
        public SortedReadOnlyObservableCollection(
            ObservableCollection<TSource> collection,
            BaseSortConfig<TSource> sortMode) : this(
                collection,
                collection,
                collection,
                sortMode)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortedReadOnlyObservableCollection{TSource}"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="sortMode">The sort mode.</param>
        public SortedReadOnlyObservableCollection(
            IObservableEnumerable<TSource> collection,
            BaseSortConfig<TSource> sortMode) : this(
                collection,
                collection,
                collection,
                sortMode)
        { }

        /// <summary>
        /// One object serves as the enumerable and as both notification sources; the public
        /// constructors pass the same collection three times.
        /// </summary>
        SortedReadOnlyObservableCollection(
            IEnumerable<TSource> enumerable,
            INotifyCollectionChanged collectionChanged,
            INotifyPropertyChanged propertyChanged,
            BaseSortConfig<TSource> sortMode) : base(
            collectionChanged,
            propertyChanged)
        {
            // Starting as true makes the first read sort the source even though no change event
            // has been raised yet.
            m_updateRequired = true;
            m_unsortedItems = enumerable;
            SortMode = sortMode;
        }

        #endregion

        /// <summary>
        /// See <see cref="BaseFunctionCollection{TSource, TDest}.Dispose()" /> for more info.
        /// </summary>
        /// <param name="disposing">Indicates that we should dispose of any resources we are caching.</param>
        protected override void Dispose(bool disposing)
        {
            // The observed source is disposed only when asked for by ShouldDisposeObservedList,
            // because the caller may still own it. The base class then releases its own resources.
            if (disposing && ShouldDisposeObservedList) m_unsortedItems.TryDisposeIfPossible();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets access to the underlying items which we are observing.
        /// </summary>
        protected override IList<TSource> GetItems()
        {
            // The sort is lazy, so several change events that arrive before the next read cost
            // only one sort.
            if (m_updateRequired || (m_sortedItems == null))
            {
                // ToList fixes the sorted order in a snapshot, so indexes stay stable until the
                // next change marks it stale.
                m_sortedItems = SortMode.Sort(m_unsortedItems).ToList();
                m_updateRequired = false;
            }
            return m_sortedItems;
        }

        /// <summary>
        /// See <see cref="BaseFunctionCollection{TSource, TDest}.OnCollectionChanged" /> for more info.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            m_updateRequired = true;
            // A single source change can move any item in the sorted order, so the incoming event
            // is replaced with a Reset, and consumers reload everything instead of applying the
            // source's indexes.
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// See <see cref="BaseFunctionCollection{TSource, TDest}.OnPropertyChanged" /> for more info.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // A property change on the source may alter the sort keys, so the cache is marked
            // stale before the event is passed on.
            m_updateRequired = true;
            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// Simple extension methods to help out with various <see cref="SortedReadOnlyObservableCollection{TSource}" /> methods.
    /// </summary>
    public static class SortedReadOnlyObservableCollectionExtensions
    {
        /// <summary>
        /// Creates a new instance of <see cref="SortedReadOnlyObservableCollection{TSource}"/> around the specified collection.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="sortMode">The sort mode.</param>
        /// <returns>SortedReadOnlyObservableCollection&lt;TSource&gt;.</returns>
        public static SortedReadOnlyObservableCollection<TSource> AsSortedReadOnlyObservable<TSource>(
            this IObservableEnumerable<TSource> source,
            BaseSortConfig<TSource> sortMode) => new SortedReadOnlyObservableCollection<TSource>(source, sortMode);

        /// <summary>
        /// Creates a new instance of <see cref="SortedReadOnlyObservableCollection{TSource}"/> around the specified collection.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="keySelector">The key selector.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>SortedReadOnlyObservableCollection&lt;TSource&gt;.</returns>
        public static SortedReadOnlyObservableCollection<TSource> AsSortedReadOnlyObservable<TSource, TKey>(
            this IObservableEnumerable<TSource> source,
            Func<TSource, TKey> keySelector,
            Comparer<TKey> comparer = default(Comparer<TKey>)) => source.AsSortedReadOnlyObservable(new SortConfig<TSource, TKey>(keySelector)
            {
                Comparer = comparer
            });

        /// <summary>
        /// Creates a new instance of <see cref="SortedReadOnlyObservableCollection{TSource}"/> around the specified collection.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="sortMode">The sort mode.</param>
        /// <returns>SortedReadOnlyObservableCollection&lt;TSource&gt;.</returns>
        public static SortedReadOnlyObservableCollection<TSource> AsSortedReadOnlyObservable<TSource>(
            this ObservableCollection<TSource> source,
            BaseSortConfig<TSource> sortMode) => new SortedReadOnlyObservableCollection<TSource>(source, sortMode);

        /// <summary>
        /// Creates a new instance of <see cref="SortedReadOnlyObservableCollection{TSource}"/> around the specified collection.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="keySelector">The key selector.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>SortedReadOnlyObservableCollection&lt;TSource&gt;.</returns>
        public static SortedReadOnlyObservableCollection<TSource> AsSortedReadOnlyObservable<TSource, TKey>(
            this ObservableCollection<TSource> source,
            Func<TSource, TKey> keySelector,
            Comparer<TKey> comparer = default(Comparer<TKey>)) => source.AsSortedReadOnlyObservable(new SortConfig<TSource, TKey>(keySelector)
            {
                Comparer = comparer
            });
    }
}
