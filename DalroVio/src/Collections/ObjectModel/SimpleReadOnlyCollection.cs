using System;
using System.Collections.Generic;

namespace DalroVio.Collections.ObjectModel
{
    /// <summary>
    /// A readonly <see cref="SimpleCollection{T}" />.
    /// </summary>
    [Serializable]
    public class SimpleReadOnlyCollection<T> : SimpleCollection<T>
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleReadOnlyCollection{T}" /> class.
        /// </summary>
        public SimpleReadOnlyCollection(IList<T> list) : base(list, false)
        { }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        public sealed override bool IsReadOnly => true;

        /// <summary>
        /// Gets or sets the <typeparamref name="T" /> at the specified index.
        /// </summary>        
        public override T this[int index]
        {
            // Reads still pass through to the wrapped list, so changes made directly to that list
            // remain visible through this wrapper.
            get => base[index];
            // Every mutating member throws NotSupportedException. The list passed in is wrapped
            // with false instead of being copied, so whoever holds the original list can still
            // change it.
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// NOT SUPPORTED
        /// Adds the specified item.
        /// </summary>
        public sealed override int Add(T item) => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Adds the specified items.
        /// </summary>
        public sealed override void AddRange(IEnumerable<T> items) => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Clears the collection.
        /// </summary>
        public sealed override void Clear() => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Inserts the specified item.
        /// </summary>
        public sealed override void Insert(int index, T item) => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Moves the item in the collection from the specified <paramref name="oldIndex" /> to
        /// the supplied <paramref name="newIndex" />.
        /// </summary>
        public sealed override void Move(int oldIndex, int newIndex) => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Removes the specified item.
        /// </summary>
        public sealed override bool Remove(T item) => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Removes all items from the collection which cause the supplied <see cref="Predicate{T}" /> delegate
        /// to evaluate to true.
        /// </summary>
        /// <param name="match">The match.</param>
        /// <returns>The number of items which were removed.</returns>
        public override int RemoveAll(Predicate<T> match) => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Removes the item at the specified index.
        /// </summary>
        public sealed override void RemoveAt(int index) => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Removes the specified item range.
        /// </summary>
        public sealed override void RemoveRange(IEnumerable<T> items) => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Sorts the collection.
        /// </summary>
        public sealed override void Sort() => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Sorts the collection using the supplied <see cref="IComparer{T}" />.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        public sealed override void Sort(IComparer<T> comparer) => throw new NotSupportedException();

        /// <summary>
        /// NOT SUPPORTED
        /// Sorts the collection using the supplied <paramref name="index" />, <paramref name="count" />
        /// and using the supplied <see cref="IComparer{T}" />.
        /// </summary>
        public sealed override void Sort(int index, int count, IComparer<T> comparer) => throw new NotSupportedException();
    }
}
