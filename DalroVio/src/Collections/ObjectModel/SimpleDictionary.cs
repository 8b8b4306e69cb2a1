using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Linq;

using DalroVio.Extensions;
using DalroVio.Collections.LinqOverrides;

namespace DalroVio.Collections.ObjectModel
{
    /// <summary>
    /// A lightweight implementation of the <see cref="IDictionary{TKey, TValue}" /> interface.
    /// </summary>
    /// <typeparam name="TK">Type of the keys.</typeparam>
    /// <typeparam name="TV">Type of the values.</typeparam>
    [Serializable]
    [DebuggerDisplay("Count = {" + nameof(Count) + "}")]
    public class SimpleDictionary<TK, TV> :
        BaseLinqOverridable<KeyValuePair<TK, TV>>,
        IDictionary<TK, TV>,
        IDictionary,
        IReadOnlyDictionary<TK, TV>
    {
        /// <summary>
        /// Every operation forwards to this store, and the nested key and value views read it
        /// directly, so it must never be reassigned after construction.
        /// </summary>
        private readonly IDictionary<TK, TV> m_items;

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleDictionary{TKey, TValue}" /> class.
        /// </summary>
        public SimpleDictionary() : this(new Dictionary<TK, TV>())
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleDictionary{TKey, TValue}" /> class.
        /// </summary>
        /// <param name="dictionary">A <see cref="IDictionary{TKey, TValue}" /> with the data to use for this collection.</param>
        /// <remarks>
        /// NOTE: The contents of the underlying <paramref name="dictionary" /> are <b>cloned</b> into this collection,
        /// and the underlying <paramref name="dictionary" /> is <b>not</b> monitored for changes.
        /// </remarks>
        public SimpleDictionary(IDictionary<TK, TV> dictionary) : this(dictionary, true)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleDictionary{TKey, TValue}" /> class.
        /// </summary>
        /// <param name="dictionary">A <see cref="IDictionary{TKey, TValue}" /> with the data to use for this collection.</param>
        /// <param name="createAsCopy">
        /// If <see langword="true" />; the <paramref name="dictionary" /> is cloned before being used.
        /// </param>
        protected internal SimpleDictionary(IDictionary<TK, TV> dictionary, bool createAsCopy)
        {
            // With createAsCopy false the caller's dictionary is shared, so later changes made
            // through either reference show up in both; with true, only a snapshot is taken and
            // the source is not watched. A null dictionary throws in both branches before any view
            // is built.
            m_items = (createAsCopy) ? new Dictionary<TK, TV>(dictionary ?? throw new ArgumentNullException(nameof(dictionary))) : dictionary ?? throw new ArgumentNullException(nameof(dictionary));
            // The views are built after m_items is set because their virtual factories receive
            // this instance and read m_items lazily; a derived override runs here before the
            // derived constructor body has run.
            Values = InitValuesCollection();
            Keys = InitKeysCollection();
        }

        #endregion

        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <param name="items">The items.</param>
        public virtual void AddRange(IEnumerable<KeyValuePair<TK, TV>> items)
        {
            // Items are added one by one with no rollback, so a duplicate key throws part way
            // through and leaves the earlier items of the range in place.
            foreach (var item in items) m_items.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Determines whether this instance contains the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><see langword="true" /> if the value was found; otherwise <see langword="false" />.</returns>
        public virtual bool ContainsValue(TV value) => Values.Contains(value);

        /// <summary>
        /// Gets or sets the <typeparamref name="TV" /> at the specified <paramref name="key" />.
        /// </summary>
        /// <value>The <typeparamref name="TV" /> at the specified <paramref name="key" />.</value>
        public virtual TV this[TK key]
        {
            // A missing key throws from the underlying dictionary; TryGetValue is the non-throwing
            // path.
            get => m_items[key];
            // Setting replaces an existing value or adds a new key, unlike Add, which throws on a
            // duplicate key.
            set => m_items[key] = value;
        }

        /// <summary>
        /// Removes the range.
        /// </summary>
        /// <param name="items">The items.</param>
        public virtual void RemoveRange(IEnumerable<KeyValuePair<TK, TV>> items)
        {
            // Only the key of each pair is used, so an entry is removed even when its stored value
            // differs from the pair's value; keys that are not present are skipped without error.
            foreach (var item in items) m_items.Remove(item.Key);
        }

        /// <summary>
        /// Converts the dictionary to a standard <see cref="Dictionary{TK,TV}" />.
        /// </summary>
        /// <returns>Dictionary&lt;TK, TV&gt;.</returns>
        public virtual Dictionary<TK, TV> ToDictionary() => new Dictionary<TK, TV>(m_items);

        #region ICollection Support

        /// <summary>
        /// Gets a value that indicates whether this instance is synchronized.
        /// </summary>
        bool ICollection.IsSynchronized => ((ICollection)m_items).IsSynchronized;

        /// <summary>
        /// Gets an object that can be used to synchronize access to this instance.
        /// </summary>
        object ICollection.SyncRoot => ((ICollection)m_items).SyncRoot;

        /// <summary>
        /// Copies the elements of this instance to an array, starting at a specified index in the array.
        /// </summary>
        public virtual void CopyTo(Array array, int index) => ((ICollection)m_items).CopyTo(array, index);

        #endregion

        #region IDictionary<TK, TV> Support

        /// <summary>
        /// Removes all items from this instance.
        /// </summary>
        public virtual void Clear() => m_items.Clear();

        /// <summary>
        /// Returns the number of elements in the dictionary.
        /// </summary>
        public virtual int Count => m_items.Count;

        /// <summary>
        /// Gets a value indicating whether the dictionary is read-only.
        /// </summary>
        public virtual bool IsReadOnly => false;

        /// <summary>
        /// Adds an element with the specified key and value to the dictionary.
        /// </summary>
        public virtual void Add(TK key, TV value) => m_items.Add(key, value);

        /// <summary>
        /// Determines whether the dictionary has an element that has the specified key.
        /// </summary>
        public virtual bool ContainsKey(TK key) => m_items.ContainsKey(key);

        /// <summary>
        /// Removes the element with the specified key from the dictionary.
        /// </summary>
        public virtual bool Remove(TK key) => m_items.Remove(key);

        /// <summary>
        /// Gets the value that is associated with the specified key from the dictionary.
        /// </summary>
        public virtual bool TryGetValue(TK key, [MaybeNullWhen(false)]out TV value) => m_items.TryGetValue(key, out value);

        #endregion

        #region IDictionary Support

        /// <summary>
        /// Gets a value that indicates whether this instance has a fixed size.
        /// </summary>
        bool IDictionary.IsFixedSize => ((IDictionary)m_items).IsFixedSize;

        /// <summary>
        /// Gets a collection that contains the keys in this instance.
        /// </summary>
        ICollection IDictionary.Keys => Keys;

        /// <summary>
        /// Gets a collection that contains the values in this instance.
        /// </summary>
        ICollection IDictionary.Values => Values;

        /// <summary>
        /// Gets or sets the value associated with the specified <paramref name="key" />.
        /// </summary>
        /// <value>The value for the specified <paramref name="key" />.</value>
        object IDictionary.this[object key]
        {
            // The non-generic indexer casts directly, so a key or value of the wrong type throws
            // InvalidCastException instead of the ArgumentException that IDictionary usually
            // reports.
            get => this[(TK)key];
            // A null value cast to a non-nullable value type TV throws NullReferenceException.
            set => this[(TK)key] = (TV)value;
        }

        /// <summary>
        /// Adds an element with the provided key and value.
        /// </summary>
        /// <param name="key">The object to use as the key of the element to add.</param>
        /// <param name="value">The object to use as the value of the element to add.</param>
        void IDictionary.Add(object key, object value) => Add((TK)key, (TV)value);

        /// <summary>
        /// Determines whether this instance contains an element with the specified key.
        /// </summary>
        /// <param name="key">The key to test.</param>
        bool IDictionary.Contains(object key) => ContainsKey((TK)key);

        /// <summary>
        /// Returns an <see cref="IDictionaryEnumerator" /> instance used to iterate over the items in this instance.
        /// </summary>
        IDictionaryEnumerator IDictionary.GetEnumerator() => (IDictionaryEnumerator)GetEnumerator();

        /// <summary>
        /// Removes the element with the specified key from this instance.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        void IDictionary.Remove(object key) => Remove((TK)key);

        #endregion

        #region ICollection<TK, TV> Support

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        void ICollection<KeyValuePair<TK, TV>>.Add(KeyValuePair<TK, TV> item) => Add(item.Key, item.Value);

        /// <summary>
        /// Determines whether this instance contains the object.
        /// </summary>
        public virtual bool Contains(KeyValuePair<TK, TV> item) => m_items.Contains(item);

        /// <summary>
        /// Copies the items.
        /// </summary>
        void ICollection<KeyValuePair<TK, TV>>.CopyTo(KeyValuePair<TK, TV>[] array, int arrayIndex) => CopyTo(array, arrayIndex);

        /// <summary>
        /// Removes the specified item from the collection.
        /// </summary>
        bool ICollection<KeyValuePair<TK, TV>>.Remove(KeyValuePair<TK, TV> item) => Contains(item) && Remove(item.Key);

        #endregion

        #region IDictionary<TK, TV> Support

        /// <summary>
        /// Gets a collection containing the keys in this collection.
        /// </summary>
        ICollection<TK> IDictionary<TK, TV>.Keys => Keys;

        /// <summary>
        /// Gets a collection containing the values in this collection.
        /// </summary>
        ICollection<TV> IDictionary<TK, TV>.Values => Values;

        #endregion

        #region IReadOnlyDictionary<TK, TV> Support

        /// <summary>
        /// Gets a collection containing the keys in this collection.
        /// </summary>
        IEnumerable<TK> IReadOnlyDictionary<TK, TV>.Keys => Keys;

        /// <summary>
        /// Gets a collection containing the values in this collection.
        /// </summary>
        IEnumerable<TV> IReadOnlyDictionary<TK, TV>.Values => Values;

        #endregion

        #region Nested type: BaseSimpleCollection

        /// <summary>
        /// Defines a simple base collection that exposes easier-to-manage
        /// methods without inheriting from the full collection.
        /// </summary>
        /// <typeparam name="T">Type of the items.</typeparam>
        [Serializable]
        [DebuggerDisplay("Count = {Count}")]
        public abstract class BaseSimpleCollection<T> :
            BaseLinqOverridable<T>,
            ICollection<T>,
            ICollection,
            IReadOnlyCollection<T>
        {
            /// <summary>
            /// Derived views return the live key or value collection of the owning dictionary, so
            /// the view reflects every later change and is never a copy.
            /// </summary>
            protected abstract ICollection<T> GetCollection();

            #region Ctor

            /// <summary>
            /// Initializes a new instance of the <see cref="BaseSimpleCollection{T}" /> class.
            /// </summary>
            protected BaseSimpleCollection(SimpleDictionary<TK, TV> dictionary)
            {
                // The view keeps a reference to its owner, and Count and the synchronization
                // members always defer to that owner.
                Dictionary = dictionary ?? throw new ArgumentNullException(nameof(dictionary));
            }

            #endregion

            /// <summary>
            /// This forwards to the non-generic CopyTo of the live keys or values, so the array
            /// type and bounds checks are those of the underlying collection.
            /// </summary>
            public virtual void CopyTo(Array array, int index) => ((ICollection)GetCollection()).CopyTo(array, index);

            /// <summary>
            /// Gets a value indicating whether this instance is synchronized.
            /// </summary>
            bool ICollection.IsSynchronized => ((ICollection)Dictionary).IsSynchronized;

            /// <summary>
            /// Gets an object that can be used to synchronize access to this instance.
            /// </summary>
            object ICollection.SyncRoot => ((ICollection)Dictionary).SyncRoot;

            #region ICollection<T> Support

            /// <summary>
            /// Gets the number of items in this collection.
            /// </summary>
            public int Count => Dictionary.Count;

            /// <summary>
            /// Gets a value indicating whether this instance is read only.
            /// </summary>
            bool ICollection<T>.IsReadOnly => true;

            #endregion

            #region Support Properties

            /// <summary>
            /// Gets access to the underlying <see cref="SimpleDictionary{TK, TV}" /> instance.
            /// </summary>
            protected SimpleDictionary<TK, TV> Dictionary { get; }

            /// <summary>
            /// Gets access to the underlying <see cref="SimpleDictionary{TK, TV}.m_items" /> instance.
            /// </summary>
            protected IDictionary<TK, TV> DictionaryItems => Dictionary.m_items;

            /// <summary>
            /// Gets all of the items in this collection which can be used by the <see cref="ICollection{T}" />.
            /// </summary>
            protected override IEnumerable<T> EnumerableItems => GetCollection();

            #endregion

            #region Forwarded Methods

            /// <summary>
            /// Not supported; this collection is read-only.
            /// </summary>
            void ICollection<T>.Add(T item) => throw new NotSupportedException();

            /// <summary>
            /// Not supported; this collection is read-only.
            /// </summary>
            void ICollection<T>.Clear() => throw new NotSupportedException();

            /// <summary>
            /// Invokes the <see cref="ICollection{T}.Contains" /> on the underlying collection.
            /// </summary>
            public virtual bool Contains(T item) => GetCollection().Contains(item);

            /// <summary>
            /// Invokes the <see cref="ICollection{T}.CopyTo" /> on the underlying collection.
            /// </summary>
            public virtual void CopyTo(T[] array, int arrayIndex) => GetCollection().CopyTo(array, arrayIndex);

            /// <summary>
            /// Not supported; this collection is read-only.
            /// </summary>
            bool ICollection<T>.Remove(T item) => throw new NotSupportedException();

            /// <summary>
            /// Invokes the <see cref="IEnumerable.GetEnumerator" /> on the underlying collection, and exposes the given <typeparamref name="T" />.
            /// </summary>
            public override IEnumerator<T> GetEnumerator() => GetCollection().GetEnumerator();

            #endregion
        }

        /// <summary>
        /// Defines a simple collection that is bound to the <see cref="SimpleDictionary{TK, TV}" />
        /// for the type of TK.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("Count = {Count}")]
        public class SimpleKeyCollection : BaseSimpleCollection<TK>
        {
            #region Ctor

            /// <summary>
            /// Initializes a new instance of the <see cref="SimpleKeyCollection" /> class.
            /// </summary>
            public SimpleKeyCollection(SimpleDictionary<TK, TV> dictionary) : base(dictionary)
            { }

            #endregion

            /// <summary>
            /// Gets the collection.
            /// </summary>
            protected override ICollection<TK> GetCollection() => Dictionary.m_items.Keys;
        }

        /// <summary>
        /// Defines a simple collection that is bound to the <see cref="SimpleDictionary{TK, TV}" />
        /// for the type of TV.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("Count = {Count}")]
        public class SimpleValueCollection : BaseSimpleCollection<TV>
        {
            #region Ctor

            /// <summary>
            /// Initializes a new instance of the <see cref="SimpleValueCollection" /> class.
            /// </summary>
            public SimpleValueCollection(SimpleDictionary<TK, TV> dictionary) : base(dictionary)
            { }

            #endregion

            /// <summary>
            /// Gets the collection.
            /// </summary>
            protected override ICollection<TV> GetCollection() => Dictionary.m_items.Values;
        }

        #endregion

        /// <summary>
        /// Initializes the keys collection.
        /// </summary>
        protected virtual BaseSimpleCollection<TK> InitKeysCollection() => new SimpleKeyCollection(this);

        /// <summary>
        /// Initializes the values collection.
        /// </summary>
        protected virtual BaseSimpleCollection<TV> InitValuesCollection() => new SimpleValueCollection(this);

        /// <summary>
        /// Gets the embedded <see cref="ICollection{T}" /> of <typeparamref name="TK" />.
        /// </summary>
        public BaseSimpleCollection<TK> Keys { get; }

        /// <summary>
        /// Gets the embedded <see cref="ICollection{T}" /> of <typeparamref name="TV" />.
        /// </summary>
        public BaseSimpleCollection<TV> Values { get; }

        #region Forwarded Support

        /// <summary>
        /// Gets the underlying items.
        /// </summary>
        protected IDictionary<TK, TV> Items => m_items;

        /// <summary>
        /// Invokes the <see cref="IDictionary.GetEnumerator" />.
        /// </summary>
        public override IEnumerator<KeyValuePair<TK, TV>> GetEnumerator() => m_items.GetEnumerator();

        /// <summary>
        /// Gets the items used for enumeration.
        /// </summary>
        protected override IEnumerable<KeyValuePair<TK, TV>> EnumerableItems => Items;

        #endregion
    }
}
