using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using DalroVio.Collections.LinqOverrides;

namespace DalroVio.Collections.ObjectModel
{
    /// <summary>
    /// A lightweight list over an inner <see cref="IList{T}" />. Every public change runs in three
    /// steps: a Before hook, the protected virtual that changes the items, and an After hook with the
    /// result, so derived types can guard the change (lock) and announce it (events) separately.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    [Serializable]
    [DebuggerDisplay("Count = {Count}")]
    public class SimpleCollection<T> :
        BaseLinqOverridable<T>,
        IList<T>,
        IList,
        IReadOnlyList<T>
    {
        /// <summary>
        /// The store every member reads and changes; it is never reassigned after construction.
        /// </summary>
        private readonly IList<T> m_items;

        #region Ctor

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="SimpleCollection{T}" /> class.
        /// </summary>
        public SimpleCollection() : this(new List<T>(), false)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleCollection{T}" /> class with a copy of
        /// <paramref name="items" />.
        /// </summary>
        public SimpleCollection(IEnumerable<T> items) : this(new List<T>(items ?? throw new ArgumentNullException(nameof(items))), false)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleCollection{T}" /> class.
        /// </summary>
        /// <param name="items">The list to use.</param>
        /// <param name="createAsCopy">
        /// If <see langword="true" />, <paramref name="items" /> is copied; otherwise it is used as the store, so
        /// changes made through either reference show in both.
        /// </param>
        protected internal SimpleCollection(IList<T> items, bool createAsCopy)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            m_items = createAsCopy ? new List<T>(items) : items;
        }

        #endregion

        #region Support Properties

        /// <summary>
        /// Gets the underlying items.
        /// </summary>
        protected IList<T> Items => m_items;

        /// <summary>
        /// Gets the items used by the query overrides.
        /// </summary>
        protected override IEnumerable<T> EnumerableItems => Items;

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public virtual int Count => m_items.Count;

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        public virtual bool IsReadOnly => m_items.IsReadOnly;

        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        public virtual T this[int index]
        {
            get => m_items[index];
            set
            {
                BeforeSetItem();
                var oldItem = SetItem(index, value);
                AfterSetItem(index, oldItem, value);
            }
        }

        /// <summary>
        /// Appends the item and returns the index it was stored at.
        /// </summary>
        public virtual int Add(T item)
        {
            BeforeInsertItem();
            var index = AddItem(item);
            AfterInsertItem(index, item);
            return index;
        }

        /// <summary>
        /// Appends the items as one change.
        /// </summary>
        public virtual void AddRange(IEnumerable<T> items)
        {
            BeforeAddItemsRange();
            var added = AddItemsRange(items);
            AfterAddItemsRange(added);
        }

        /// <summary>
        /// Removes all items.
        /// </summary>
        public virtual void Clear()
        {
            BeforeClearItems();
            ClearItems();
            AfterClearItems();
        }

        /// <summary>
        /// Inserts the item at the specified index.
        /// </summary>
        public virtual void Insert(int index, T item)
        {
            BeforeInsertItem();
            InsertItem(index, item);
            AfterInsertItem(index, item);
        }

        /// <summary>
        /// Moves the item at <paramref name="oldIndex" /> to <paramref name="newIndex" />.
        /// </summary>
        public virtual void Move(int oldIndex, int newIndex)
        {
            BeforeMoveItem();
            var movedItem = MoveItem(oldIndex, newIndex);
            AfterMoveItem(oldIndex, newIndex, movedItem);
        }

        /// <summary>
        /// Removes the first occurrence of the item; returns false when it is not present.
        /// </summary>
        public virtual bool Remove(T item)
        {
            BeforeRemoveItem();

            if (!RemoveItem(item, out var index))
            {
                return false;
            }

            AfterRemoveItem(index, item);
            return true;
        }

        /// <summary>
        /// Removes every item that matches and returns how many were removed.
        /// </summary>
        public virtual int RemoveAll(Predicate<T> match)
        {
            if (match == null) throw new ArgumentNullException(nameof(match));

            BeforeRemoveItemsRange();
            var removed = RemoveAllItems(match);
            AfterRemoveItemsRange(removed);
            return removed.Count;
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            BeforeRemoveItem();
            var removedItem = RemoveItem(index);
            AfterRemoveItem(index, removedItem);
        }

        /// <summary>
        /// Removes the given items as one change; items that are not present are skipped.
        /// </summary>
        public virtual void RemoveRange(IEnumerable<T> items)
        {
            BeforeRemoveItemsRange();
            var removed = RemoveItemsRange(items);
            AfterRemoveItemsRange(removed);
        }

        /// <summary>
        /// Sorts the items with the default comparer.
        /// </summary>
        public virtual void Sort() => Sort(Comparer<T>.Default);

        /// <summary>
        /// Sorts the items with the supplied comparer.
        /// </summary>
        public virtual void Sort(IComparer<T> comparer)
        {
            BeforeSortItems();
            SortItems(comparer);
            AfterSortItems();
        }

        /// <summary>
        /// Sorts <paramref name="count" /> items from <paramref name="index" /> with the supplied comparer.
        /// </summary>
        public virtual void Sort(int index, int count, IComparer<T> comparer)
        {
            BeforeSortItems();
            SortItems(index, count, comparer);
            AfterSortItems();
        }

        /// <summary>
        /// Returns the index of the first item that matches, or -1.
        /// </summary>
        public int FindIndex(Predicate<T> match) => FindIndex(0, match);

        /// <summary>
        /// Returns the index of the first item from <paramref name="startIndex" /> that matches, or -1.
        /// </summary>
        public virtual int FindIndex(int startIndex, Predicate<T> match) => FindIndex(startIndex, m_items.Count - startIndex, match);

        /// <summary>
        /// Returns the index of the first matching item among <paramref name="count" /> items from
        /// <paramref name="startIndex" />, or -1.
        /// </summary>
        public virtual int FindIndex(int startIndex, int count, Predicate<T> match)
        {
            if (match == null) throw new ArgumentNullException(nameof(match));
            if (startIndex < 0 || startIndex > m_items.Count) throw new ArgumentOutOfRangeException(nameof(startIndex));
            if (count < 0 || startIndex + count > m_items.Count) throw new ArgumentOutOfRangeException(nameof(count));

            for (var i = startIndex; i < startIndex + count; i++)
            {
                if (match(m_items[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Determines whether the item is present.
        /// </summary>
        public virtual bool Contains(T item) => m_items.Contains(item);

        /// <summary>
        /// Copies the items into the array from <paramref name="arrayIndex" />.
        /// </summary>
        public virtual void CopyTo(T[] array, int arrayIndex) => m_items.CopyTo(array, arrayIndex);

        /// <summary>
        /// Returns the index of the item, or -1.
        /// </summary>
        public virtual int IndexOf(T item) => m_items.IndexOf(item);

        /// <summary>
        /// Enumerates the underlying items.
        /// </summary>
        public override IEnumerator<T> GetEnumerator() => m_items.GetEnumerator();

        #endregion

        #region Change Steps

        protected virtual int AddItem(T item)
        {
            m_items.Add(item);
            return m_items.Count - 1;
        }

        /// <summary>
        /// Returns the items that were added, in order.
        /// </summary>
        protected virtual IList<T> AddItemsRange(IEnumerable<T> items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));

            var added = items.ToList();

            if (m_items is List<T> list)
            {
                list.AddRange(added);
            }
            else
            {
                foreach (var item in added)
                {
                    m_items.Add(item);
                }
            }

            return added;
        }

        protected virtual void ClearItems() => m_items.Clear();

        protected virtual void InsertItem(int index, T item) => m_items.Insert(index, item);

        /// <summary>
        /// Returns the item that was moved.
        /// </summary>
        protected virtual T MoveItem(int oldIndex, int newIndex)
        {
            var item = m_items[oldIndex];
            m_items.RemoveAt(oldIndex);
            m_items.Insert(newIndex, item);
            return item;
        }

        /// <summary>
        /// Returns the items that were removed, in their former order.
        /// </summary>
        protected virtual IList<T> RemoveAllItems(Predicate<T> match)
        {
            var removed = new List<T>();

            for (var i = m_items.Count - 1; i >= 0; i--)
            {
                var item = m_items[i];

                if (match(item))
                {
                    m_items.RemoveAt(i);
                    removed.Insert(0, item);
                }
            }

            return removed;
        }

        /// <summary>
        /// Removes the first occurrence of the item and gives the index it had.
        /// </summary>
        protected virtual bool RemoveItem(T item, out int index)
        {
            index = m_items.IndexOf(item);

            if (index < 0)
            {
                return false;
            }

            m_items.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Returns the item that was removed.
        /// </summary>
        protected virtual T RemoveItem(int index)
        {
            var item = m_items[index];
            m_items.RemoveAt(index);
            return item;
        }

        /// <summary>
        /// Returns the items that were present and removed.
        /// </summary>
        protected virtual IList<T> RemoveItemsRange(IEnumerable<T> items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));

            var removed = new List<T>();

            foreach (var item in items.ToList())
            {
                if (m_items.Remove(item))
                {
                    removed.Add(item);
                }
            }

            return removed;
        }

        /// <summary>
        /// Returns the item that was replaced.
        /// </summary>
        protected virtual T SetItem(int index, T value)
        {
            var oldItem = m_items[index];
            m_items[index] = value;
            return oldItem;
        }

        protected virtual void SortItems(int index, int count, IComparer<T> comparer)
        {
            if (m_items is List<T> list)
            {
                list.Sort(index, count, comparer);
                return;
            }

            var sorted = new T[count];

            for (var i = 0; i < count; i++)
            {
                sorted[i] = m_items[index + i];
            }

            Array.Sort(sorted, comparer);

            for (var i = 0; i < count; i++)
            {
                m_items[index + i] = sorted[i];
            }
        }

        protected virtual void SortItems(IComparer<T> comparer) => SortItems(0, m_items.Count, comparer);

        #endregion

        #region Hooks

        // Called before and after each change step; derived types override them to guard against
        // changes or to announce them.

        protected virtual void BeforeAddItemsRange() { }

        protected virtual void BeforeClearItems() { }

        protected virtual void BeforeInsertItem() { }

        protected virtual void BeforeMoveItem() { }

        protected virtual void BeforeRemoveItem() { }

        protected virtual void BeforeRemoveItemsRange() { }

        protected virtual void BeforeSetItem() { }

        protected virtual void BeforeSortItems() { }

        protected virtual void AfterAddItemsRange(IList<T> items) { }

        protected virtual void AfterClearItems() { }

        protected virtual void AfterInsertItem(int index, T item) { }

        protected virtual void AfterMoveItem(int oldIndex, int newIndex, T movedItem) { }

        protected virtual void AfterRemoveItem(int index, T removedItem) { }

        protected virtual void AfterRemoveItemsRange(IList<T> removedItems) { }

        protected virtual void AfterSetItem(int index, T oldItem, T newItem) { }

        protected virtual void AfterSortItems() { }

        #endregion

        #region Interface Support

        void ICollection<T>.Add(T item) => Add(item);

        bool IList.IsFixedSize => false;

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => (m_items as ICollection)?.SyncRoot ?? m_items;

        object IList.this[int index]
        {
            get => this[index];
            set => this[index] = (T)value;
        }

        int IList.Add(object value) => Add((T)value);

        bool IList.Contains(object value) => value is T item && Contains(item);

        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : -1;

        void IList.Insert(int index, object value) => Insert(index, (T)value);

        void IList.Remove(object value)
        {
            if (value is T item)
            {
                Remove(item);
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (var item in this)
            {
                array.SetValue(item, index++);
            }
        }

        #endregion
    }
}
