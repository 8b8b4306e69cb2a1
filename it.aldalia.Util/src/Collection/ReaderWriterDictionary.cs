using System;
using System.Collections.Generic;
using System.Threading;

namespace it.aldalia.Util.Collection
{
    /// <summary>
    /// A dictionary that is synchronized across threads
    /// by use of a readerwriterlock coupled with a standard 
    /// (non-thread-safe) dictionary.
    /// </summary>
    /// <typeparam name="TKey">The key type</typeparam>
    /// <typeparam name="TValue">The value type</typeparam>
    public class ReaderWriterDictionary<TKey, TValue>
    {
        /// <summary>
        /// Every member takes the lock for the duration of a single call only. A check followed by
        /// Add across two calls is not atomic.
        /// </summary>
        private Dictionary<TKey, TValue> _dictionary;
        private ReaderWriterLock _dictionaryLock;
        private TimeSpan _timeout;

        /// <summary>
        /// Constructor that sets default timeout value
        /// </summary>
        public ReaderWriterDictionary() {
            _dictionary = new Dictionary<TKey, TValue>();
            _dictionaryLock = new ReaderWriterLock();
            // -1 ms is an infinite wait. With a finite timeout, acquisition throws
            // ApplicationException when the time runs out.
            _timeout = TimeSpan.FromMilliseconds(-1.0d);
        }

        /// <summary>
        /// Constructor that sets custom timeout value
        /// </summary>
        /// <param name="timeout">A timeout value to wait for lock acquisition</param>
        public ReaderWriterDictionary(TimeSpan timeout) : this() {
            _timeout = timeout;
        }

        /// <summary>
        /// Gets the count of elements in this collection
        /// </summary>
        public int Count
        {
            get
            {
                // The lock is taken outside the try, so a timed-out acquire never reaches a
                // release of a lock it does not hold.
                _dictionaryLock.AcquireReaderLock(_timeout);
                try {
                    return _dictionary.Count;
                }
                finally
                {
                    _dictionaryLock.ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Add item to the synchronized dictionary
        /// </summary>
        /// <param name="key">New item's key</param>
        /// <param name="value">New item's value</param>
        public void Add(TKey key, TValue value)
        {
            _dictionaryLock.AcquireWriterLock(_timeout);
            try
            {
                // A duplicate key throws ArgumentException. Use the indexer to overwrite instead.
                _dictionary.Add(key, value);
            }
            finally
            {
                _dictionaryLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Removes item from synchronized dictionary
        /// </summary>
        /// <param name="key">Key of the item to remove</param>
        /// <returns>True if item was removed, false if not</returns>
        public bool Remove(TKey key)
        {
            _dictionaryLock.AcquireWriterLock(_timeout);
            try
            {
                return _dictionary.Remove(key);
            }
            finally
            {
                _dictionaryLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Empty the dictionary
        /// </summary>
        public void Clear()
        {
            _dictionaryLock.AcquireWriterLock(_timeout);
            try
            {
                _dictionary.Clear();
            }
            finally
            {
                _dictionaryLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Check if item is contained in dictionary
        /// </summary>
        /// <param name="key">Key of item to check</param>
        /// <returns>True if item is in dictionary, false otherwise</returns>
        public bool ContainsKey(TKey key)
        {
            _dictionaryLock.AcquireReaderLock(_timeout);
            try
            {
                return _dictionary.ContainsKey(key);
            }
            finally
            {
                _dictionaryLock.ReleaseReaderLock();
            }
        }
        /// <summary>
        /// Returns a snapshot of values in the dictionary as a List
        /// </summary>
        public List<TValue> Values
        {
            get
            {
                _dictionaryLock.AcquireReaderLock(_timeout);
                try {
                    // The values are copied under the read lock, so the returned list never
                    // changes with the dictionary and can be enumerated freely.
                    var arr = new TValue[_dictionary.Count];
                    _dictionary.Values.CopyTo(arr, 0);
                    return new List<TValue>(arr);
                }
                finally
                {
                    _dictionaryLock.ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Returns a snapshot of the collection of keys in the dictionary as a List
        /// </summary>
        public List<TKey> Keys
        {
            get
            {
                _dictionaryLock.AcquireReaderLock(_timeout);
                try
                {
                    var arr = new TKey[_dictionary.Count];
                    _dictionary.Keys.CopyTo(arr, 0);
                    return new List<TKey>(arr);
                }
                finally
                {
                    _dictionaryLock.ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Provides indexer access to dictionary by key
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>Value in Dictionary</returns>
        public TValue this[TKey key] {
            get
            {
                _dictionaryLock.AcquireReaderLock(_timeout);
                try
                {
                    // A missing key returns default(TValue) instead of throwing. For value types
                    // this cannot be told apart from a stored default.
                    if(_dictionary.ContainsKey(key))
                        return _dictionary[key];
                    return default(TValue);
                }
                finally
                {
                    _dictionaryLock.ReleaseReaderLock();
                }
            }
            set
            {
                _dictionaryLock.AcquireWriterLock(_timeout);
                try
                {
                    // The setter adds a new entry or overwrites an existing one.
                    _dictionary[key] = value;
                }
                finally
                {
                    _dictionaryLock.ReleaseWriterLock();
                }
            }
        }
    }
}
