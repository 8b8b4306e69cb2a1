using DalroVio.Extensions;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Threading;

namespace DalroVio.Collections
{
    /// <summary>
    /// Represents a thread-safe dictionary.
    /// </summary>
    /// <typeparam name="K">The type of keys in the dictionary.</typeparam>
    /// <typeparam name="V">The type of values in the dictionary.</typeparam>
    public class ThreadSafeDictionary<K, V> : IDictionary<K, V>, IDictionary
    {
        #region Private Fields

        /// <summary>
        /// The dictionary items.
        /// </summary>
        private readonly IDictionary<K, V> m_Items;

        /// <summary>
        /// The keys collection.
        /// </summary>
        private readonly ThreadSafeKeyCollection m_Keys;

        /// <summary>
        /// The internal read-write lock to use.
        /// </summary>
        private readonly ReaderWriterLockSlim m_Lock;

        /// <summary>
        /// The values collection.
        /// </summary>
        private readonly ThreadSafeValueCollection m_Values;

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// Gets the internal read-write lock used by the collection to enforce thread-safety.
        /// </summary>
        public ReaderWriterLockSlim Lock
        {
            get
            {
                return m_Lock;
            }
        }

        /// <summary>
        /// Gets a collection containing the keys of the dictionary.
        /// </summary>
        public ThreadSafeKeyCollection Keys
        {
            get
            {
                return m_Keys;
            }
        }

        /// <summary>
        /// Gets a collection containing the values of the dictionary.
        /// </summary>
        public ThreadSafeValueCollection Values
        {
            get
            {
                return m_Values;
            }
        }

        /// <summary>
        /// <see cref="IDictionary.IsFixedSize"/>
        /// </summary>
        bool IDictionary.IsFixedSize
        {
            get
            {
                var items = m_Items as IDictionary;
                // This reports false when the base dictionary does not implement the non-generic
                // IDictionary.
                return items != null && items.IsFixedSize;
            }
        }

        /// <summary>
        /// <see cref="IDictionary.this"/>
        /// </summary>
        object IDictionary.this[object key]
        {
            get
            {
                // The cast throws InvalidCastException when the key has the wrong type, and the
                // same happens for the value in the setter.
                return this[(K)key];
            }
            set
            {
                this[(K)key] = (V)value;
            }
        }

        /// <summary>
        /// <see cref="ICollection.IsSynchronized"/>
        /// </summary>
        bool ICollection.IsSynchronized
        {
            get
            {
                // This is reported as true because each public member takes m_Lock itself. A
                // sequence of calls, such as a check followed by an add, is still not atomic
                // unless the caller holds Lock.
                return true;
            }
        }

        /// <summary>
        /// <see cref="ICollection.SyncRoot"/>
        /// </summary>
        object ICollection.SyncRoot
        {
            get
            {
                // This is the base dictionary's SyncRoot, not m_Lock. Locking on it does not keep
                // out the members here that are guarded by m_Lock.
                return ((ICollection)m_Items).SyncRoot;
            }
        }

        /// <summary>
        /// <see cref="IDictionary.IsReadOnly"/>
        /// </summary>
        bool IDictionary.IsReadOnly
        {
            get
            {
                return ((ICollection<KeyValuePair<K, V>>)this).IsReadOnly;
            }
        }

        /// <summary>
        /// <see cref="IDictionary.Keys"/>
        /// </summary>
        ICollection IDictionary.Keys
        {
            get
            {
                return Keys;
            }
        }

        /// <summary>
        /// <see cref="IDictionary.Values"/>
        /// </summary>
        ICollection IDictionary.Values
        {
            get
            {
                return Values;
            }
        }

        /// <summary>
        /// <see cref="IDictionary{K, V}.Item"/>
        /// </summary>
        public virtual V this[K key]
        {
            get
            {
                using (var token = m_Lock.CreateReadToken())
                {
                    token.Acquire();
                    // For a missing key the base dictionary's indexer throws. Use TryGetValue when
                    // the key may be absent.
                    return m_Items[key];
                }
            }
            set
            {
                using (var token = m_Lock.CreateWriteToken())
                {
                    token.Acquire();
                    // Unlike Add, the setter replaces the value of an existing key instead of
                    // throwing.
                    m_Items[key] = value;
                }
            }
        }

        /// <summary>
        /// <see cref="ICollection{T}.Count"/>
        /// </summary>
        public virtual int Count
        {
            get
            {
                using (var token = m_Lock.CreateReadToken())
                {
                    token.Acquire();
                    // Count is read under the read lock, but it can change as soon as the lock is
                    // released.
                    return m_Items.Count;
                }
            }
        }

        /// <summary>
        /// <see cref="ICollection{T}.IsReadOnly"/>
        /// </summary>
        bool ICollection<KeyValuePair<K, V>>.IsReadOnly
        {
            get
            {
                // This is read without the lock and passes on the base dictionary's own answer.
                return m_Items.IsReadOnly;
            }
        }

        /// <summary>
        /// <see cref="IDictionary{K, V}.Keys"/>
        /// </summary>
        ICollection<K> IDictionary<K, V>.Keys
        {
            get
            {
                return Keys;
            }
        }

        /// <summary>
        /// <see cref="IDictionary{K, V}.Values"/>
        /// </summary>
        ICollection<V> IDictionary<K, V>.Values
        {
            get
            {
                return Values;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeDictionary{K, V}"/> class.
        /// </summary>
        public ThreadSafeDictionary()
            : this(new Dictionary<K, V>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeDictionary{K, V}"/> class.
        /// </summary>
        /// <param name="dicitonary">The internal dictionary to use as a base.</param>
        public ThreadSafeDictionary(IDictionary<K, V> dicitonary)
            : this(dicitonary, new ReaderWriterLockSlim())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeDictionary{K, V}"/> class.
        /// </summary>
        /// <param name="readWriteLock">The internal read-write lock to use.</param>
        public ThreadSafeDictionary(ReaderWriterLockSlim readWriteLock)
            : this(new Dictionary<K, V>(), readWriteLock)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeDictionary{K, V}"/> class.
        /// </summary>
        /// <param name="dictionary">The internal dictionary to use as a base.</param>
        /// <param name="readWriteLock">The internal read-write lock to use.</param>
        public ThreadSafeDictionary(IDictionary<K, V> dictionary, ReaderWriterLockSlim readWriteLock)
        {
            // Both arguments are checked before any field is set, so a failed construction leaves
            // no half-built instance.
            if (dictionary == null)
            {
                throw new ArgumentNullException("dictionary");
            }

            if (readWriteLock == null)
            {
                throw new ArgumentNullException("readWriteLock");
            }

            m_Items = dictionary;
            // The key and value views keep a reference to this dictionary, not a copy of it. They
            // are live views that always reflect the current contents and read through the same
            // lock.
            m_Keys = new ThreadSafeKeyCollection(this);
            m_Values = new ThreadSafeValueCollection(this);
            // The lock can come from the caller, so several collections can share one lock. The
            // views read it through the Lock property on each call rather than keeping it, which
            // is why they can be built before this assignment.
            m_Lock = readWriteLock;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Adds range of items to the dictionary.
        /// </summary>
        /// <param name="items">The items to add.</param>
        public virtual void AddRange(IEnumerable<KeyValuePair<K, V>> items)
        {
            using (var token = m_Lock.CreateWriteToken())
            {
                token.Acquire();

                // The write lock is held for the whole loop, so other threads see either none of
                // the pairs or all the pairs added so far. If one pair fails, for example on a
                // duplicate key, the exception ends the loop but the earlier pairs stay added.
                foreach (var pair in items)
                {
                    m_Items.Add(pair.Key, pair.Value);
                }
            }
        }

        #endregion Public Methods

        #region Interface Implementations

        /// <summary>
        /// <see cref="IDictionary.Add"/>
        /// </summary>
        void IDictionary.Add(object key, object value)
        {
            this.Add((K)key, (V)value);
        }

        /// <summary>
        /// <see cref="IDictionary.Remove"/>
        /// </summary>
        void IDictionary.Remove(object key)
        {
            this.Remove((K)key);
        }

        /// <summary>
        /// <see cref="IDictionary.Clear"/>
        /// </summary>
        void IDictionary.Clear()
        {
            this.Clear();
        }

        /// <summary>
        /// <see cref="IDictionary.Contains"/>
        /// </summary>
        bool IDictionary.Contains(object key)
        {
            return this.ContainsKey((K)key);
        }

        /// <summary>
        /// <see cref="ICollection.CopyTo"/>
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            using (var token = m_Lock.CreateReadToken())
            {
                token.Acquire();
                ((ICollection)m_Items).CopyTo(array, index);
            }
        }

        /// <summary>
        /// <see cref="IDictionary.GetEnumerator"/>
        /// </summary>
        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return (IDictionaryEnumerator)GetEnumerator();
        }

        /// <summary>
        /// <see cref="IDictionary{K, V}.Add"/>
        /// </summary>
        public virtual void Add(K key, V value)
        {
            using (var token = m_Lock.CreateWriteToken())
            {
                token.Acquire();
                // The base dictionary rejects a duplicate key with an exception, and the lock is
                // still released by the token scope.
                m_Items.Add(key, value);
            }
        }

        /// <summary>
        /// <see cref="ICollection{T}.Add"/>
        /// </summary>
        void ICollection<KeyValuePair<K, V>>.Add(KeyValuePair<K, V> item)
        {
            using (var token = m_Lock.CreateWriteToken())
            {
                token.Acquire();
                // A pair whose key already exists is rejected in the same way as in Add.
                m_Items.Add(item);
            }
        }

        /// <summary>
        /// <see cref="IDictionary{K, V}.Remove"/>
        /// </summary>
        public virtual bool Remove(K key)
        {
            using (var token = m_Lock.CreateWriteToken())
            {
                token.Acquire();
                return m_Items.Remove(key);
            }
        }

        /// <summary>
        /// <see cref="ICollection{T}.Remove"/>
        /// </summary>
        bool ICollection<KeyValuePair<K, V>>.Remove(KeyValuePair<K, V> item)
        {
            using (var token = m_Lock.CreateWriteToken())
            {
                token.Acquire();
                // The entry is removed only when both the key and the value match.
                return m_Items.Remove(item);
            }
        }

        /// <summary>
        /// <see cref="ICollection{T}.Clear"/>
        /// </summary>
        public virtual void Clear()
        {
            using (var token = m_Lock.CreateWriteToken())
            {
                token.Acquire();
                m_Items.Clear();
            }
        }

        /// <summary>
        /// <see cref="IDictionary{K, V}.ContainsKey"/>
        /// </summary>
        public virtual bool ContainsKey(K key)
        {
            using (var token = m_Lock.CreateReadToken())
            {
                token.Acquire();
                return m_Items.ContainsKey(key);
            }
        }

        /// <summary>
        /// <see cref="IDictionary{K, V}.TryGetValue"/>
        /// </summary>
        public virtual bool TryGetValue(K key, out V value)
        {
            using (var token = m_Lock.CreateReadToken())
            {
                token.Acquire();
                return m_Items.TryGetValue(key, out value);
            }
        }

        /// <summary>
        /// <see cref="ICollection{T}.Contains"/>
        /// </summary>
        bool ICollection<KeyValuePair<K, V>>.Contains(KeyValuePair<K, V> item)
        {
            using (var token = m_Lock.CreateReadToken())
            {
                token.Acquire();
                return m_Items.Contains(item);
            }
        }

        /// <summary>
        /// <see cref="ICollection{T}.CopyTo"/>
        /// </summary>
        public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex)
        {
            using (var token = m_Lock.CreateReadToken())
            {
                token.Acquire();
                // This throws if the array is too small. A Count read taken earlier, outside this
                // lock, may already be stale when the copy runs; ToArray sizes and copies in one
                // locked step instead.
                m_Items.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// <see cref="IEnumerable{T}.GetEnumerator"/>
        /// </summary>
        public virtual IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            // No lock is taken here. The lock is handed to the enumerator together with the base
            // dictionary, so any read locking during enumeration is the enumerator's job, and this
            // call itself never blocks.
            return new ThreadSafeEnumerator<KeyValuePair<K, V>>(m_Items, m_Lock);
        }

        /// <summary>
        /// <see cref="IEnumerable.GetEnumerator"/>
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Copies the items of the dictionary to a new array.
        /// </summary>
        public KeyValuePair<K, V>[] ToArray()
        {
            using (var token = m_Lock.CreateReadToken())
            {
                token.Acquire();
                // The array is sized and filled under the same read lock, so no writer can change
                // the count in between. With 3 entries the result has length 3 and is filled from
                // index 0.
                var result = new KeyValuePair<K, V>[m_Items.Count];
                m_Items.CopyTo(result, 0);
                return result;
            }
        }

        #endregion Interface Implementations

        #region Helper Methods

        /// <summary>
        /// Determines whether the dictionary contains the specified value.
        /// </summary>
        public virtual bool ContainsValue(V value)
        {
            // This goes through the value view, which takes the read lock and scans all values, so
            // its cost grows with the size of the dictionary.
            return m_Values.Contains(value);
        }

        #endregion Helper Methods

        #region Helper Classes

        /// <summary>
        /// Represents a collection of keys inside a <see cref="ThreadSafeDictionary{K, V}"/>.
        /// </summary>
        public sealed class ThreadSafeKeyCollection : ICollection<K>, ICollection
        {
            #region Private Fields

            /// <summary>
            /// The underlying dictionary.
            /// </summary>
            private readonly ThreadSafeDictionary<K, V> m_Dictionary;

            #endregion Private Fields

            #region Properties

            /// <summary>
            /// <see cref="ICollection.IsSynchronized"/>
            /// </summary>
            bool ICollection.IsSynchronized
            {
                get
                {
                    return ((ICollection)m_Dictionary).IsSynchronized;
                }
            }

            /// <summary>
            /// <see cref="ICollection.SyncRoot"/>
            /// </summary>
            object ICollection.SyncRoot
            {
                get
                {
                    return ((ICollection)m_Dictionary).SyncRoot;
                }
            }


            /// <summary>
            /// <see cref="ICollection{T}.IsReadOnly"/>
            /// </summary>
            bool ICollection<K>.IsReadOnly
            {
                get
                {
                    // The views are always read-only; changes must go through the dictionary
                    // itself.
                    return true;
                }
            }

            /// <summary>
            /// <see cref="ICollection{T}.Count"/>
            /// </summary>
            public int Count
            {
                get
                {
                    // The count comes from the dictionary, which takes its own read lock.
                    return m_Dictionary.Count;
                }
            }

            #endregion Properties

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ThreadSafeKeyCollection"/> class.
            /// </summary>
            /// <param name="dictionary">The underlying dictionary.</param>
            public ThreadSafeKeyCollection(ThreadSafeDictionary<K, V> dictionary)
            {
                if (dictionary == null)
                {
                    throw new ArgumentNullException("dictionary");
                }

                m_Dictionary = dictionary;
            }

            #endregion Constructors

            #region Interface Implementations

            /// <summary>
            /// <see cref="ICollection.CopyTo"/>
            /// </summary>
            void ICollection.CopyTo(Array array, int index)
            {
                using (var token = m_Dictionary.Lock.CreateReadToken())
                {
                    token.Acquire();
                    ((ICollection)m_Dictionary.m_Items.Keys).CopyTo(array, index);
                }
            }

            /// <summary>
            /// <see cref="ICollection{T}.Add"/>
            /// <remarkes>Thrown alway because the collection is read-only.</remarkes>
            /// </summary>
            void ICollection<K>.Add(K item)
            {
                // Mutating members on the views always throw, matching the IsReadOnly value of
                // true.
                throw new NotSupportedException("The collection is read-only");
            }

            /// <summary>
            /// <see cref="ICollection{T}.Clear"/>
            /// <remarkes>Thrown alway because the collection is read-only.</remarkes>
            /// </summary>
            void ICollection<K>.Clear()
            {
                throw new NotSupportedException("The collection is read-only");
            }

            /// <summary>
            /// <see cref="ICollection{T}.Remove"/>
            /// <remarkes>Thrown alway because the collection is read-only.</remarkes>
            /// </summary>
            bool ICollection<K>.Remove(K item)
            {
                throw new NotSupportedException("The collection is read-only");
            }

            /// <summary>
            /// <see cref="ICollection{T}.Contains"/>
            /// </summary>
            public bool Contains(K item)
            {
                // This reuses the dictionary's locked ContainsKey, so no token is taken here.
                return m_Dictionary.ContainsKey(item);
            }

            /// <summary>
            /// <see cref="ICollection{T}.CopyTo"/>
            /// </summary>
            public void CopyTo(K[] array, int arrayIndex)
            {
                using (var token = m_Dictionary.Lock.CreateReadToken())
                {
                    token.Acquire();
                    // The base dictionary's Keys is read and copied inside the dictionary's read
                    // lock, so writers cannot change it during the copy.
                    m_Dictionary.m_Items.Keys.CopyTo(array, arrayIndex);
                }
            }

            /// <summary>
            /// <see cref="IEnumerable.GetEnumerator"/>
            /// </summary>
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// <see cref="IEnumerable{T}.GetEnumerator"/>
            /// </summary>
            public IEnumerator<K> GetEnumerator()
            {
                // The enumerator wraps the base dictionary's live key collection and is given the
                // shared lock.
                return new ThreadSafeEnumerator<K>(m_Dictionary.m_Items.Keys, m_Dictionary.Lock);
            }

            #endregion Interface Implementations
        }

        /// <summary>
        /// Represents a collection of values inside a <see cref="ThreadSafeDictionary{K, V}"/>.
        /// </summary>
        public sealed class ThreadSafeValueCollection : ICollection<V>, ICollection
        {
            #region Private Fields

            /// <summary>
            /// The underlying dictionary.
            /// </summary>
            private readonly ThreadSafeDictionary<K, V> m_Dictionary;

            #endregion Private Fields

            #region Properties

            /// <summary>
            /// <see cref="ICollection.IsSynchronized"/>
            /// </summary>
            bool ICollection.IsSynchronized
            {
                get
                {
                    return ((ICollection)m_Dictionary).IsSynchronized;
                }
            }

            /// <summary>
            /// <see cref="ICollection.SyncRoot"/>
            /// </summary>
            object ICollection.SyncRoot
            {
                get
                {
                    return ((ICollection)m_Dictionary).SyncRoot;
                }
            }


            /// <summary>
            /// <see cref="ICollection{T}.IsReadOnly"/>
            /// </summary>
            bool ICollection<V>.IsReadOnly
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// <see cref="ICollection{T}.Count"/>
            /// </summary>
            public int Count
            {
                get
                {
                    return m_Dictionary.Count;
                }
            }

            #endregion Properties

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ThreadSafeValueCollection"/> class.
            /// </summary>
            /// <param name="dictionary">The underlying dictionary.</param>
            public ThreadSafeValueCollection(ThreadSafeDictionary<K, V> dictionary)
            {
                if (dictionary == null)
                {
                    throw new ArgumentNullException("dictionary");
                }

                m_Dictionary = dictionary;
            }

            #endregion Constructors

            #region Interface Implementations

            /// <summary>
            /// <see cref="ICollection.CopyTo"/>
            /// </summary>
            void ICollection.CopyTo(Array array, int index)
            {
                using (var token = m_Dictionary.Lock.CreateReadToken())
                {
                    token.Acquire();
                    ((ICollection)m_Dictionary.m_Items.Values).CopyTo(array, index);
                }
            }

            /// <summary>
            /// <see cref="ICollection{T}.Add"/>
            /// <remarkes>Thrown alway because the collection is read-only.</remarkes>
            /// </summary>
            void ICollection<V>.Add(V item)
            {
                throw new NotSupportedException("The collection is read-only");
            }

            /// <summary>
            /// <see cref="ICollection{T}.Clear"/>
            /// <remarkes>Thrown alway because the collection is read-only.</remarkes>
            /// </summary>
            void ICollection<V>.Clear()
            {
                throw new NotSupportedException("The collection is read-only");
            }

            /// <summary>
            /// <see cref="ICollection{T}.Remove"/>
            /// <remarkes>Thrown alway because the collection is read-only.</remarkes>
            /// </summary>
            bool ICollection<V>.Remove(V item)
            {
                throw new NotSupportedException("The collection is read-only");
            }

            /// <summary>
            /// <see cref="ICollection{T}.Contains"/>
            /// </summary>
            public bool Contains(V item)
            {
                using (var token = m_Dictionary.Lock.CreateReadToken())
                {
                    token.Acquire();
                    // The values are scanned under the read lock, so writers wait for the whole
                    // scan to finish.
                    return m_Dictionary.m_Items.Values.Contains(item);
                }
            }

            /// <summary>
            /// <see cref="ICollection{T}.CopyTo"/>
            /// </summary>
            public void CopyTo(V[] array, int arrayIndex)
            {
                using (var token = m_Dictionary.Lock.CreateReadToken())
                {
                    token.Acquire();
                    // The values are copied under the same read lock the dictionary uses, and the
                    // copy throws if the array is too small.
                    m_Dictionary.m_Items.Values.CopyTo(array, arrayIndex);
                }
            }

            /// <summary>
            /// <see cref="IEnumerable.GetEnumerator"/>
            /// </summary>
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// <see cref="IEnumerable{T}.GetEnumerator"/>
            /// </summary>
            public IEnumerator<V> GetEnumerator()
            {
                // The enumerator wraps the base dictionary's live value collection and is given
                // the shared lock.
                return new ThreadSafeEnumerator<V>(m_Dictionary.m_Items.Values, m_Dictionary.Lock);
            }

            #endregion Interface Implementations
        }

        #endregion Helper Classes
    }
}
