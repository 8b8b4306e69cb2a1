/*
 * Extends a lock-guarded observable collection so that each change notice reaches handlers on the
 * UI thread. Constructors either create a new ReaderWriterLockSlim or take one from the caller,
 * and copy any initial items into a new list. Range adds and removals are reported as a single
 * Reset notice.
 */
using Caliburn.Micro;
using DalroVio.Collections.Threading;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;

namespace DalroVio.MVVM
{
    public class ThreadSafeBindableCollection<T> : ThreadSafeObservableCollection<T>
    {
        public ThreadSafeBindableCollection()
            : this(new ReaderWriterLockSlim())
        { }

        public ThreadSafeBindableCollection(IEnumerable<T> items)
            : this(items, new ReaderWriterLockSlim())
        { }

        public ThreadSafeBindableCollection(ReaderWriterLockSlim readWriteLock)
            : base(new List<T>(), readWriteLock)
        { }

        /// <summary>
        /// ToList enumerates the items once at construction, so later changes to the source
        /// sequence are not seen.
        /// </summary>
        public ThreadSafeBindableCollection(IEnumerable<T> items, ReaderWriterLockSlim readWriteLock)
            : base(items.ToList(), readWriteLock)
        { }

        /// <summary>
        /// A Reset carries no item list, so a bound view reloads the whole collection once instead
        /// of handling one notice per added item.
        /// </summary>
        protected override void AfterAddItemsRange(IList<T> items)
        {
            RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void AfterRemoveItemsRange(IList<T> removedItems)
        {
            RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// The Count and indexer notices and the collection notice are all sent to the UI thread,
        /// so Count bindings update there.
        /// </summary>
        protected override void RiseCollectionChangedInternal(NotifyCollectionChangedEventArgs e, bool countChanged = true, bool indexerChanged = true)
        {
            Execute.OnUIThread(() => base.RiseCollectionChangedInternal(e, countChanged, indexerChanged));
        }
    }
}
