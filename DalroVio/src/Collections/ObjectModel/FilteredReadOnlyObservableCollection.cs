using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using DalroVio.Extensions;

namespace DalroVio.Collections.ObjectModel
{
    /// <summary>
    /// Read-only observable view of the items of a source collection that a
    /// <see cref="IEnumerableExtensions.WhereSelector{TSource, TResult}" /> takes, each shown as its projection.
    /// </summary>
    public class FilteredReadOnlyObservableCollection<TSource, TResult> : BaseFunctionObservableCollection<TResult>
    {
        readonly IEnumerable<TSource> m_source;
        readonly IEnumerableExtensions.WhereSelector<TSource, TResult> m_filter;
        IList<TResult> m_filteredItems;
        bool m_updateRequired;

        /// <summary>
        /// Indicates that if the underlying list implements the <see cref="IDisposable" />
        /// interface, it should also be disposed.
        /// </summary>
        public bool ShouldDisposeObservedList { get; set; }

        public FilteredReadOnlyObservableCollection(ObservableCollection<TSource> collection, IEnumerableExtensions.WhereSelector<TSource, TResult> filter)
            : this(collection, collection, collection, filter)
        { }

        public FilteredReadOnlyObservableCollection(IObservableEnumerable<TSource> collection, IEnumerableExtensions.WhereSelector<TSource, TResult> filter)
            : this(collection, collection, collection, filter)
        { }

        FilteredReadOnlyObservableCollection(
            IEnumerable<TSource> enumerable,
            INotifyCollectionChanged collectionChanged,
            INotifyPropertyChanged propertyChanged,
            IEnumerableExtensions.WhereSelector<TSource, TResult> filter) : base(collectionChanged, propertyChanged)
        {
            m_filter = filter ?? throw new ArgumentNullException(nameof(filter));
            m_source = enumerable;
            m_updateRequired = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ShouldDisposeObservedList) m_source.TryDisposeIfPossible();
            base.Dispose(disposing);
        }

        protected override IList<TResult> GetItems()
        {
            // Filtered lazily, like the sorted view: several source changes before the next read
            // cost one pass.
            if (m_updateRequired || (m_filteredItems == null))
            {
                m_filteredItems = m_source.SelectWhere(m_filter).ToList();
                m_updateRequired = false;
            }
            return m_filteredItems;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            m_updateRequired = true;
            // Source indexes do not match the filtered ones, so consumers get a Reset.
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // A property change on the source may change what the filter takes.
            m_updateRequired = true;
            base.OnPropertyChanged(e);
        }
    }
}
