using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Collections.Threading
{
    /// <summary>
    /// Observable list guarded by a reader/writer lock: every change runs under the write lock and
    /// every read under the read lock, while the change notices are raised after the lock is
    /// released, so handlers may read the list (a handler that changes it is refused, as in
    /// <see cref="SimpleObservableCollection{T}" />).
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Count = {Count}")]
    public class ThreadSafeObservableCollection<T> :
        SimpleObservableCollection<T>, IThreadSafeList<T>, IThreadSafeReadOnlyObservableList<T>
    {
        [NonSerialized]
        private ReaderWriterLockSlim m_lock;

        public ThreadSafeObservableCollection()
            : this(new ReaderWriterLockSlim())
        {
        }

        public ThreadSafeObservableCollection(IEnumerable<T> items)
            : this(items, new ReaderWriterLockSlim())
        {
        }

        /// <summary>
        /// Passing a lock in lets several collections share one lock.
        /// </summary>
        public ThreadSafeObservableCollection(ReaderWriterLockSlim readWriteLock)
            : this(Enumerable.Empty<T>(), readWriteLock)
        {
        }

        public ThreadSafeObservableCollection(IEnumerable<T> items, ReaderWriterLockSlim readWriteLock)
            : base(items.ToList(), true)
        {
            m_lock = readWriteLock ?? throw new ArgumentNullException(nameof(readWriteLock));
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            m_lock = new ReaderWriterLockSlim();
        }

        public ReaderWriterLockSlim Lock => m_lock;

        /// <summary>
        /// Returns a read-only view; it shares this collection's items, lock and notices.
        /// </summary>
        public ThreadSafeReadOnlyObservableCollection<T> AsReadOnly() => new ThreadSafeReadOnlyObservableCollection<T>(this);

        /// <summary>
        /// Same view as <see cref="AsReadOnly" />.
        /// </summary>
        public ThreadSafeReadOnlyObservableCollection<T> AsReadOnlyObservable() => AsReadOnly();

        #region Reads

        public override int Count => read(() => base.Count);

        public override T this[int index]
        {
            get => read(() => base[index]);
            set => base[index] = value;
        }

        public override bool Contains(T item) => read(() => base.Contains(item));

        public override void CopyTo(T[] array, int arrayIndex) => read(() => { base.CopyTo(array, arrayIndex); return true; });

        public override int IndexOf(T item) => read(() => base.IndexOf(item));

        public override int FindIndex(int startIndex, Predicate<T> match) => read(() => base.FindIndex(startIndex, match));

        public override int FindIndex(int startIndex, int count, Predicate<T> match) => read(() => base.FindIndex(startIndex, count, match));

        /// <summary>
        /// The read lock is held from the first MoveNext until the enumeration ends or the
        /// enumerator is disposed.
        /// </summary>
        public override IEnumerator<T> GetEnumerator()
        {
            using (var token = m_lock.CreateReadToken())
            {
                token.Acquire();

                foreach (var item in Items)
                {
                    yield return item;
                }
            }
        }

        IEnumerator IThreadSafeEnumerable.GetUnsafeEnumerator() => GetUnsafeEnumerator();

        /// <summary>
        /// Takes no lock; the caller holds <see cref="Lock" /> while using it.
        /// </summary>
        public virtual IEnumerator<T> GetUnsafeEnumerator() => Items.GetEnumerator();

        #endregion

        #region Changes

        protected override int AddItem(T item) => write(() => base.AddItem(item));

        protected override IList<T> AddItemsRange(IEnumerable<T> items) => write(() => base.AddItemsRange(items));

        protected override void ClearItems() => write(() => { base.ClearItems(); return true; });

        protected override void InsertItem(int index, T item) => write(() => { base.InsertItem(index, item); return true; });

        protected override T MoveItem(int oldIndex, int newIndex) => write(() => base.MoveItem(oldIndex, newIndex));

        protected override IList<T> RemoveAllItems(Predicate<T> match) => write(() => base.RemoveAllItems(match));

        protected override bool RemoveItem(T item, out int index)
        {
            using (var token = m_lock.CreateWriteToken())
            {
                token.Acquire();
                return base.RemoveItem(item, out index);
            }
        }

        protected override T RemoveItem(int index) => write(() => base.RemoveItem(index));

        protected override IList<T> RemoveItemsRange(IEnumerable<T> items) => write(() => base.RemoveItemsRange(items));

        protected override T SetItem(int index, T value) => write(() => base.SetItem(index, value));

        protected override void SortItems(int index, int count, IComparer<T> comparer) => write(() => { base.SortItems(index, count, comparer); return true; });

        #endregion

        private TResult read<TResult>(Func<TResult> function)
        {
            using (var token = m_lock.CreateReadToken())
            {
                token.Acquire();
                return function();
            }
        }

        private TResult write<TResult>(Func<TResult> function)
        {
            using (var token = m_lock.CreateWriteToken())
            {
                token.Acquire();
                return function();
            }
        }
    }
}
