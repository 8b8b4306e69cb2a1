/*
 * Wraps a SimpleCollection list so that each change runs under the write side of one
 * ReaderWriterLockSlim and each query under its read side, with the base class doing the actual
 * list work. The lock comes from the constructor or is created there, and the Lock property
 * exposes it so callers can group several calls under it. The lock is not serialized, so each
 * deserialized instance gets a fresh one of its own. Add(Func) runs the item factory and the add
 * under one write lock, with BeforeInsertItem before the lock and AfterInsertItem after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Collections.Threading
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Count = {Count}")]
    public class ThreadSafeList<T> :
        SimpleCollection<T>, IThreadSafeList<T>
    {
        #region Instance Fields

        /// <summary>
        /// ReaderWriterLockSlim is not serializable, so it is skipped here and recreated in
        /// OnDeserialized; a lock that was shared with other collections is not shared again after
        /// a round trip.
        /// </summary>
        [NonSerialized]
        private ReaderWriterLockSlim m_lock;

        #endregion

        #region Ctors

        public ThreadSafeList()
            : this(new ReaderWriterLockSlim())
        {
        }

        public ThreadSafeList(IEnumerable<T> items)
            : this(items, new ReaderWriterLockSlim())
        {
        }

        /// <summary>
        /// A caller-supplied lock can be given to several collections so one write lock excludes
        /// work on all of them.
        /// </summary>
        public ThreadSafeList(ReaderWriterLockSlim readWriteLock)
            : this(new List<T>(), readWriteLock, false)
        {
        }

        /// <summary>
        /// ToList builds a separate list, so later changes to the source sequence do not reach this
        /// collection.
        /// </summary>
        public ThreadSafeList(IEnumerable<T> items, ReaderWriterLockSlim readWriteLock)
            : this(items.ToList(), readWriteLock, false)
        {
        }

        internal ThreadSafeList(IList<T> items, ReaderWriterLockSlim readWriteLock, bool createAsCopy)
            : base(items, createAsCopy)
        {
            // Every override below reads this field, so it must be set before any operation runs.
            this.m_lock = readWriteLock;
        }

        #endregion

        #region DeSerialization Handler

        [OnDeserialized]
        void OnDeserialized(StreamingContext c)
        {
            // Runs after the fields are restored, so no locked member can be reached with a null
            // lock.
            this.m_lock = new ReaderWriterLockSlim();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The using block disposes the token, which ends the write lock even if the base call
        /// throws; every override below follows this same pattern.
        /// </summary>
        protected override int AddItem(T item)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                return base.AddItem(item);
            }

        }

        protected override IList<T> AddItemsRange(IEnumerable<T> items)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                return base.AddItemsRange(items);
            }

        }

        protected override void ClearItems()
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                base.ClearItems();
            }
        }

        protected override void InsertItem(int index, T item)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                base.InsertItem(index, item);
            }
        }

        protected override T MoveItem(int oldIndex, int newIndex)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                return base.MoveItem(oldIndex, newIndex);
            }

        }

        /// <summary>
        /// The whole predicate scan and removal run under one write lock, so no other thread sees a
        /// half-filtered list.
        /// </summary>
        protected override IList<T> RemoveAllItems(Predicate<T> match)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                return base.RemoveAllItems(match);
            }

        }

        protected override bool RemoveItem(T item, out int index)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                return base.RemoveItem(item, out index);
            }

        }

        protected override T RemoveItem(int index)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                return base.RemoveItem(index);
            }

        }

        protected override IList<T> RemoveItemsRange(IEnumerable<T> items)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                return base.RemoveItemsRange(items);
            }

        }

        protected override T SetItem(int index, T value)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                return base.SetItem(index, value);
            }

        }

        protected override void SortItems(int index, int count, IComparer<T> comparer)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                base.SortItems(index, count, comparer);
            }
        }

        protected override void SortItems(IComparer<T> comparer)
        {
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                base.SortItems(comparer);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a new item via a delegate in a thread safe way (function is executed while holding a write lock)
        /// </summary>
        public virtual T Add(Func<T> getItemToAdd)
        {
            // This hook runs before the write lock is taken.
            this.BeforeInsertItem();

            int index;
            T item;

            // Creating the item and adding it under one write lock keeps another writer from
            // changing the list between the two steps.
            using (var w = this.m_lock.CreateWriteToken())
            {
                w.Acquire();
                item = getItemToAdd();
                index = this.AddItem(item);
            }

            // Runs after the lock is released, with the index AddItem returned.
            this.AfterInsertItem(index, item);

            return item;
        }

        /// <summary>
        /// Creates a read only thread safe wrapper for the existing object
        /// </summary>
        public ThreadSafeReadOnlyList<T> AsReadOnly()
        {
            // The wrapper is given this instance.
            return new ThreadSafeReadOnlyList<T>(this);
        }

        /// <summary>
        /// The whole search runs under one read lock, so the list cannot change partway through the
        /// scan.
        /// </summary>
        public override int FindIndex(int startIndex, Predicate<T> match)
        {
            using (var r = this.m_lock.CreateReadToken())
            {
                r.Acquire();
                return base.FindIndex(startIndex, match);
            }
        }

        public override int FindIndex(int startIndex, int count, Predicate<T> match)
        {
            using (var r = this.m_lock.CreateReadToken())
            {
                r.Acquire();
                return base.FindIndex(startIndex, count, match);
            }
        }

        #endregion

        #region ICollection Members

        public override bool Contains(T item)
        {
            using (var r = this.m_lock.CreateReadToken())
            {
                r.Acquire();
                return base.Contains(item);
            }

        }

        public override void CopyTo(T[] array, int arrayIndex)
        {
            using (var r = this.m_lock.CreateReadToken())
            {
                r.Acquire();
                base.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// Because this is an iterator, the read lock is taken on the first MoveNext, not on this
        /// call, and is held until the loop ends or the enumerator is disposed; writers wait that
        /// whole time, so enumerators should be disposed, as foreach does.
        /// </summary>
        public override IEnumerator<T> GetEnumerator()
        {
            using (var token = this.m_lock.CreateReadToken())
            {
                token.Acquire();

                foreach (var item in this.Items)
                {
                    yield return item;
                }
            }

        }

        public override int IndexOf(T item)
        {
            using (var r = this.m_lock.CreateReadToken())
            {
                r.Acquire();
                return base.IndexOf(item);
            }

        }

        #endregion

        #region IThreadSafeEnumerable Members

        IEnumerator IThreadSafeEnumerable.GetUnsafeEnumerator()
        {
            return this.GetUnsafeEnumerator();
        }

        /// <summary>
        /// Takes no lock, unlike GetEnumerator, so the caller must hold Lock or accept changes made
        /// during enumeration.
        /// </summary>
        public virtual IEnumerator<T> GetUnsafeEnumerator()
        {
            return this.Items.GetUnsafeEnumerator();
        }

        #endregion

        #region IList Members

        public override T this[int index]
        {
            get
            {
                using (var r = this.m_lock.CreateReadToken())
                {
                    r.Acquire();
                    return base[index];
                }
            }

            // The setter takes no lock of its own and defers entirely to the base setter.
            set
            {
                base[index] = value;
            }
        }

        #endregion

        /// <summary>
        /// The same lock that guards every member here, for callers that need several calls to act
        /// as one step.
        /// </summary>
        public System.Threading.ReaderWriterLockSlim Lock
        {
            get { return m_lock; }
        }

        /// <summary>
        /// The collection's ICollection.SyncRoot, for callers that lock it around several calls (it is
        /// not Lock: it does not exclude threads that use the read/write lock).
        /// </summary>
        public object SyncRoot
        {
            get { return ((System.Collections.ICollection)this).SyncRoot; }
        }

        /// <summary>
        /// The count is read under the read lock, but it can be out of date as soon as the lock is
        /// released, so a later index based on it may be out of range.
        /// </summary>
        public override int Count
        {
            get
            {
                using (var r = this.m_lock.CreateReadToken())
                {
                    r.Acquire();
                    return base.Count;
                }

            }
        }
    }
}
