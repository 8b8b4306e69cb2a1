using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.Threading;
using System.Collections;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Collections.Threading
{
    /// <summary>A thread-safe modification of the <see cref="SimpleDictionary{TKey, TValue}" />.</summary>
    /// <typeparam name="TKey">The type of the keys within the dictionary.</typeparam>
    /// <typeparam name="TValue">The type of the values within the dictionary.</typeparam>
    [Serializable]
    [DebuggerDisplay("Count = {Count}")]
    public class ThreadSafeDictionary<TKey, TValue> : SimpleDictionary<TKey, TValue>, IThreadSafeDictionary<TKey, TValue>
    {
        /// <summary>The <see cref="ReaderWriterLockSlim" /> to use in case of thread-safe access.</summary>
        [NonSerialized]
        private ReaderWriterLockSlim m_lock;

        /// <summary>The number of items within this collection.</summary>
        public override int Count
        {
            get
            {

                // Each call takes and releases its own read lock. A count read here can therefore
                // be stale by the time the caller acts on it, unless the caller holds the lock
                // itself.
                using (ReadLockToken token = m_lock.CreateReadToken())
                {
                    token.Acquire();

                    return base.Count;
                }
            }
        }

        /// <summary>The <see cref="ReaderWriterLockSlim" /> to use in case of thread-safe access.</summary>
        public ReaderWriterLockSlim Lock
        {
            get
            {
                return m_lock;
            }
        }

        /// <summary>The keys of this dictionary, which is <see cref="ThreadSafeKeyCollection" /> type.</summary>
        public new IThreadSafeReadOnlyCollection<TKey> Keys
        {
            get
            {
                // The cast holds because InitKeysCollection is overridden below to return a
                // ThreadSafeKeyCollection, which implements this interface.
                return (IThreadSafeReadOnlyCollection<TKey>)base.Keys;
            }
        }

        /// <summary>The values of this dictionary, which is <see cref="ThreadSafeValueCollection" /> type.</summary>
        public new IThreadSafeReadOnlyCollection<TValue> Values
        {
            get
            {
                // The cast holds for the same reason as Keys, via the InitValuesCollection
                // override.
                return (IThreadSafeReadOnlyCollection<TValue>)base.Values;
            }
        }

        /// <summary>Constructs an instance of this collection.</summary>
        public ThreadSafeDictionary()
            : this(new Dictionary<TKey, TValue>())
        { }

        /// <summary>Constructs an instance of this collection.</summary>
        /// <param name="dictionary">The <see cref="Dictionary{TKey, TValue}" /> to use in this collection.</param>
        public ThreadSafeDictionary(IDictionary<TKey, TValue> dictionary)
            : this(dictionary, new ReaderWriterLockSlim())
        { }

        /// <summary>Constructs an instance of this collection.</summary>
        /// <param name="readWriteLock">The <see cref="ReaderWriterLockSlim" /> which object to use during thread-safe access.</param>
        public ThreadSafeDictionary(ReaderWriterLockSlim readWriteLock)
            : this(new Dictionary<TKey, TValue>(), readWriteLock)
        { }

        /// <summary>Constructs an instance of this collection.</summary>
        /// <param name="dictionary">The <see cref="Dictionary{TKey, TValue}" /> to use in this collection.</param>
        /// <param name="readWriteLock">The <see cref="ReaderWriterLockSlim" /> which object to use during thread-safe access.</param>
        public ThreadSafeDictionary(IDictionary<TKey, TValue> dictionary, ReaderWriterLockSlim readWriteLock)
            : this(dictionary, readWriteLock, true)
        { }

        /// <summary>Constructs an instance of this collection.</summary>
        /// <param name="dictionary">The <see cref="Dictionary{TKey, TValue}" /> to use in this collection.</param>
        /// <param name="readWriteLock">The <see cref="ReaderWriterLockSlim" /> which object to use during thread-safe access.</param>
        /// <param name="createAsCopy">Set to true, to create a copy of the <see cref="Dictionary{TKey, TValue}" />, otherwise false to directly add that <see cref="Dictionary{TKey, TValue}" /> without copy.</param>
        protected internal ThreadSafeDictionary(IDictionary<TKey, TValue> dictionary, ReaderWriterLockSlim readWriteLock, bool createAsCopy)
            : base(dictionary, createAsCopy)
        {
            // The lock is required because every member takes it before touching the items, so it
            // is checked here rather than failing on first use. The same lock can be handed to
            // several collections so that they exclude one another.
            m_lock = readWriteLock ?? throw new ArgumentNullException("readWriteLock");
        }

        /// <summary>
        /// The lock field is not serialized, so after deserialization this instance gets a fresh
        /// lock of its own. Any lock it shared with other objects before serialization is not
        /// restored.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            m_lock = new ReaderWriterLockSlim();
        }

        /// <summary>Initializes the thread-safe <see cref="ThreadSafeKeyCollection" /> for the keys of this dictionary.</summary>
        /// <returns>An instance of type <see cref="ThreadSafeKeyCollection" />.</returns>
        protected override BaseSimpleCollection<TKey> InitKeysCollection()
        {
            return new ThreadSafeKeyCollection(this);
        }

        /// <summary>Initializes the thread-safe <see cref="ThreadSafeValueCollection" /> for the values of this dictionary.</summary>
        /// <returns>An instance of type <see cref="ThreadSafeValueCollection" />.</returns>
        protected override BaseSimpleCollection<TValue> InitValuesCollection()
        {
            return new ThreadSafeValueCollection(this);
        }

        /// <summary>Adds a range of <see cref="KeyValuePair{TKey, TValue}" /> as items to this dictionary.</summary>
        /// <param name="items">The range of items.</param>
        public override void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            // The whole range is added under one write lock, so other threads see either none or
            // all of the new items. If the base call throws partway through, the items added
            // before the failure stay in the dictionary.
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                base.AddRange(items);
            }
        }

        /// <summary>Gets or sets a value for a key of this collection.</summary>
        /// <param name="key">The key whose value to get or set.</param>
        /// <returns>The value for the key, or when an attempt for setting it fails, an invalid cast exception.</returns>
        public override TValue this[TKey key]
        {
            get
            {
                using (ReadLockToken token = m_lock.CreateReadToken())
                {
                    token.Acquire();

                    // Getter and setter take different lock modes. Reads may run alongside each
                    // other, while a set waits until every reader has left.
                    return base[key];
                }
            }
            set
            {
                using (WriteLockToken token = m_lock.CreateWriteToken())
                {
                    token.Acquire();

                    base[key] = value;
                }
            }
        }

        /// <summary>Removes a range of <see cref="KeyValuePair{TKey, TValue}" /> as items from this dictionary.</summary>
        /// <param name="items">The range of items to remove.</param>
        public override void RemoveRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            // As with AddRange, the range is removed under a single write lock, so readers never
            // observe a half-removed range.
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                base.RemoveRange(items);
            }
        }

        /// <summary>Creates a new <see cref="Dictionary{TKey, TValue}" /> of all items in the order of <see cref="KeyValuePair{TKey, TValue}" /> as of the internal representation of this object type.</summary>
        /// <returns>An instance of type <see cref="Dictionary{TKey, TValue}" />.</returns>
        public override Dictionary<TKey, TValue> ToDictionary()
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                // The copy is built under the read lock, so the returned dictionary is a
                // consistent snapshot. It can be used freely after the lock is released.
                return base.ToDictionary();
            }
        }

        /// <summary>Copies all items in their order of <see cref="KeyValuePair{TKey, TValue}" /> as of the internal representation of this object type to a <see cref="Array" />, starting at a particular <see cref="Array" /> index.</summary>
        /// <param name="array">The one-dimensional <see cref="Array" /> that is the destination of the elements copied from <see cref="KeyValuePair{TKey, TValue}" />. The <see cref="Array" /> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public override void CopyTo(Array array, int index)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                // Holding the read lock keeps Count and the contents stable while the array is
                // filled. Otherwise a concurrent add could overflow the target range.
                base.CopyTo(array, index);
            }
        }

        /// <summary>Clears all items from this dictionary.</summary>
        public override void Clear()
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                base.Clear();
            }
        }

        /// <summary>Checks if an item exists within this dictionary.</summary>
        /// <param name="item">The item to check for.</param>
        /// <returns>True if the item exists, otherwise false.</returns>
        public override bool Contains(KeyValuePair<TKey, TValue> item)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                return base.Contains(item);
            }
        }

        /// <summary>Adds an item by its key and value to this dictionary.</summary>
        /// <param name="key">The key of the item to add.</param>
        /// <param name="value">The value of the item to add.</param>
        public override void Add(TKey key, TValue value)
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                base.Add(key, value);
            }
        }

        /// <summary>Checks if a key exists within this dictionary.</summary>
        /// <param name="key">The key to check for.</param>
        /// <returns>True if the key exists, otherwise false.</returns>
        public override bool ContainsKey(TKey key)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                return base.ContainsKey(key);
            }
        }

        /// <summary>Removes an item by its key from this dictionary.</summary>
        /// <param name="key">The key of the item to remove.</param>
        /// <returns>True if the item was removed, otherwise false.</returns>
        public override bool Remove(TKey key)
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                return base.Remove(key);
            }
        }

        /// <summary>Gets the corresponding value of a specified key.</summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">The value, or its default.</param>
        /// <returns>True if the value was found, otherwise false when the value is its default.</returns>
        public override bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                return base.TryGetValue(key, out value);
            }
        }

        /// <summary>Gets the enumerator for this collection.</summary>
        /// <returns>Returns the <see cref="IEnumerator{T}" />.</returns>
        public override IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // This is an iterator, so the read lock is taken on the first MoveNext, not when
            // GetEnumerator is called. It is held until the loop finishes or the enumerator is
            // disposed. While it is held, every writer blocks. With ReaderWriterLockSlim the
            // enumerator must also be finished or disposed on the thread that started it. Writing
            // to this dictionary from inside the loop on the same thread throws unless the lock
            // allows recursion.
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                // Items is enumerated directly, not through this.GetEnumerator, so the read lock
                // is not taken a second time.
                foreach (var item in this.Items)
                {
                    yield return item;
                }
            }
        }

        /// <summary>Gets the enumerator for this enumerable, which is potentially <i>not</i> thread-safe.</summary>
        /// <returns>Returns the unsafe <see cref="IEnumerator" />.</returns>
        IEnumerator IThreadSafeEnumerable.GetUnsafeEnumerator()
        {
            return GetUnsafeEnumerator();
        }

        /// <summary>Gets the enumerator for this collection, which is potentially <i>not</i> thread-safe.</summary>
        /// <returns>Returns the unsafe <see cref="IEnumerator{T}" />.</returns>
        public new IEnumerator<KeyValuePair<TKey, TValue>> GetUnsafeEnumerator()
        {
            // No lock is taken here. The caller must hold the lock itself, for example through
            // ThreadSafeEnumeratorTybeB or an explicit read token, while using this enumerator.
            return this.Items.GetUnsafeEnumerator();
        }

        /// <summary>
        /// Creates a read only thread safe wrapper for the existing object
        /// </summary>
        public ThreadSafeReadOnlyDictionary<TKey, TValue> AsReadOnly()
        {
            return new ThreadSafeReadOnlyDictionary<TKey, TValue>(this);
        }

        /// <summary>A thread-safe collection of either the keys or values from the dictionary.</summary>
        [Serializable]
        [DebuggerDisplay("Count = {Count}")]
        public abstract class BaseThreadSafeCollection<T> : BaseSimpleCollection<T>, IThreadSafeCollection<T>, IThreadSafeReadOnlyCollection<T>, IThreadSafeCollection
        {
            /// <summary>The <see cref="ReaderWriterLockSlim" /> to use in case of thread-safe access.</summary>
            public ReaderWriterLockSlim Lock
            {
                get
                {
                    // The views never own a lock. They always use the dictionary's lock, so a
                    // write to the dictionary also excludes reads through Keys and Values.
                    return this.Dictionary.Lock;
                }
            }

            /// <summary>[Shortcut] The concurrent dictionary.</summary>
            protected ThreadSafeDictionary<TKey, TValue> Dictionary { get; }

            /// <summary>Constructs an instance of this collection.</summary>
            /// <param name="dictionary">The owning dictionary.</param>
            protected BaseThreadSafeCollection(ThreadSafeDictionary<TKey, TValue> dictionary)
                : base(dictionary)
            {
                // The owner is kept as the concrete type so that its Lock and Items can be reached
                // without casting.
                this.Dictionary = dictionary;
            }

            /// <summary>Copies all items in their order of the internal representation of this object type to a <see cref="Array" />, starting at a particular <see cref="Array" /> index.</summary>
            /// <param name="array">The one-dimensional <see cref="Array" /> that is the destination of the elements copied from the underlying <see cref="ICollection{T}" />. The <see cref="Array" /> must have zero-based indexing.</param>
            /// <param name="index">The zero-based index in array at which copying begins.</param>
            public override void CopyTo(Array array, int index)
            {
                using (ReadLockToken token = this.Lock.CreateReadToken())
                {
                    token.Acquire();

                    base.CopyTo(array, index);
                }
            }

            /// <summary>Checks if an item exists within this collection.</summary>
            /// <param name="item">The item to check for.</param>
            /// <returns>True if the item exists, otherwise false.</returns>
            public override bool Contains(T item)
            {
                using (ReadLockToken token = this.Lock.CreateReadToken())
                {
                    token.Acquire();
                    
                    return base.Contains(item);
                }
            }

            /// <summary>Copies all items in their order of the internal representation of this object type to an <see cref="Array" />, starting at a particular <see cref="Array" /> index.</summary>
            /// <param name="array">The one-dimensional <see cref="Array" /> that is the destination of the elements copied from the underlying <see cref="ICollection{T}" />. The <see cref="Array" /> must have zero-based indexing.</param>
            /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
            public override void CopyTo(T[] array, int arrayIndex)
            {
                using (ReadLockToken token = this.Lock.CreateReadToken())
                {
                    token.Acquire();
                    
                    base.CopyTo(array, arrayIndex);
                }
            }

            /// <summary>Gets the enumerator for this collection.</summary>
            /// <returns>Returns the <see cref="IEnumerator{T}" />.</returns>
            public override IEnumerator<T> GetEnumerator()
            {
                // The read lock is held across the whole enumeration, with the same rules as the
                // dictionary's enumerator: writers wait, and enumeration must be finished or
                // disposed on the starting thread.
                using (ReadLockToken token = this.Lock.CreateReadToken())
                {
                    token.Acquire();

                    foreach (var item in this.GetCollection())
                    {
                        yield return item;
                    }
                }
            }

            /// <summary>Gets the enumerator for this enumerable, which is potentially <i>not</i> thread-safe.</summary>
            /// <returns>Returns the unsafe <see cref="IEnumerator" />.</returns>
            IEnumerator IThreadSafeEnumerable.GetUnsafeEnumerator()
            {
                return GetUnsafeEnumerator();
            }

            /// <summary>Gets the enumerator for this collection, which is potentially <i>not</i> thread-safe.</summary>
            /// <returns>Returns the unsafe <see cref="IEnumerator{T}" />.</returns>
            public new IEnumerator<T> GetUnsafeEnumerator()
            {
                // GetCollection returns the inner key or value collection, so this enumerator runs
                // without any lock.
                return this.GetCollection().GetUnsafeEnumerator();
            }
        }

        /// <summary>A thread-safe collection of keys from the dictionary.</summary>
        [Serializable]
        [DebuggerDisplay("Count = {Count}")]
        public sealed class ThreadSafeKeyCollection : BaseThreadSafeCollection<TKey>
        {
            /// <summary>Constructs an instance of this collection.</summary>
            /// <param name="dictionary">The owning dictionary.</param>
            public ThreadSafeKeyCollection(ThreadSafeDictionary<TKey, TValue> dictionary)
                : base(dictionary)
            { }

            /// <summary>Gets the underlying <see cref="ICollection{T}" />.</summary>
            /// <returns>Returns the key collection of type <see cref="ICollection{T}" />.</returns>
            protected override ICollection<TKey> GetCollection()
            {
                // This is the live key collection of the inner storage, not a copy. Callers reach
                // it only under a lock or through the unsafe enumerator.
                return this.Dictionary.Items.Keys;
            }
        }

        /// <summary>A thread-safe collection of values from the dictionary.</summary>
        [Serializable]
        [DebuggerDisplay("Count = {Count}")]
        public sealed class ThreadSafeValueCollection : BaseThreadSafeCollection<TValue>
        {
            /// <summary>Constructs an instance of this collection.</summary>
            /// <param name="dictionary">The owning dictionary.</param>
            public ThreadSafeValueCollection(ThreadSafeDictionary<TKey, TValue> dictionary)
                : base(dictionary)
            { }

            /// <summary>Gets the underlying <see cref="ICollection{T}" />.</summary>
            /// <returns>Returns the value collection of type <see cref="ICollection{T}" />.</returns>
            protected override ICollection<TValue> GetCollection()
            {
                // This is the live value collection of the inner storage, in the same order as the
                // keys.
                return this.Dictionary.Items.Values;
            }
        }
    }
}
