/*
 * Wraps an ICollection<T> so that each member reaches the inner collection only after taking a
 * token from a ReaderWriterLockSlim. Count, Contains, CopyTo and ToArray take a read token, while
 * Add, Remove and Clear take a write token. The lock is either created for each instance or passed
 * in, so several wrappers can share one. Enumeration hands both the collection and the lock to
 * ThreadSafeEnumerator, and AsReadOnly wraps this instance rather than the inner collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using DalroVio.Extensions;

namespace DalroVio.Collections
{
    /// <summary>
    /// A wrapper class which aims to make the specified collection thread safe
    /// http://stackoverflow.com/questions/8264516/implementing-a-thread-safe-collection-in-c-sharp
    /// </summary>
    public class ThreadSafeCollection<T> : ICollection<T>, ICollection
    {
        private readonly ICollection<T> m_Items;
        /// <summary>
        /// Exposed through Lock so that derived types and callers can take tokens on the same lock
        /// that guards m_Items.
        /// </summary>
        private readonly ReaderWriterLockSlim m_Lock;

        /// <summary>
        /// Created lazily for ICollection.SyncRoot, and used only when the inner collection is not
        /// a non-generic ICollection.
        /// </summary>
        private object m_SyncRoot;

        protected ICollection<T> Items
        {
            get { return m_Items; }
        }

        public ReaderWriterLockSlim Lock
        {
            get { return m_Lock; }
        }

        bool ICollection.IsSynchronized
        {
            get { return true; }
        }

        object ICollection.SyncRoot
        {
            get
            {
                var collection = m_Items as ICollection;

                if (collection != null)
                {
                    return collection.SyncRoot;
                }

                // CompareExchange stores the new object only while the field is still null, so two
                // threads racing here both return the same instance and the losing thread's object
                // is dropped.
                if (m_SyncRoot == null)
                {
                    // we have no SyncRoot on the root collection
                    //   so we create one without risk of deadlocks
                    Interlocked.CompareExchange(ref m_SyncRoot, new object(), null);
                }

                return m_SyncRoot;
            }
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return m_Items.IsReadOnly; }
        }

        public int Count
        {
            get
            {
                // The token is acquired before m_Items is touched and is disposed when the using
                // block exits, even if the inner call throws; every locked member below follows
                // the same pattern.
                using (var readToken = m_Lock.CreateReadToken())
                {
                    readToken.Acquire();
                    return m_Items.Count;
                }
            }
        }

        public ThreadSafeCollection(ICollection<T> collection) : this(collection, new ReaderWriterLockSlim())
        {
        }

        public ThreadSafeCollection(ICollection<T> collection, ReaderWriterLockSlim readWriteLock)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (readWriteLock == null)
            {
                throw new ArgumentNullException("readWriteLock");
            }

            m_Items = collection;
            m_Lock = readWriteLock;
        }


        /// <summary>
        /// The cast throws InvalidCastException when array is not a T[], for example an object[]
        /// passed to a collection of int.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            CopyTo((T[]) array, index);
        }


        public void Add(T item)
        {
            using (var writeToken = m_Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                m_Items.Add(item);
            }
        }

        public bool Remove(T item)
        {
            using (var writeToken = m_Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                return m_Items.Remove(item);
            }
        }

        public void Clear()
        {
            using (var writeToken = m_Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                m_Items.Clear();
            }
        }

        public bool Contains(T item)
        {
            using (var readToken = m_Lock.CreateReadToken())
            {
                readToken.Acquire();
                return m_Items.Contains(item);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            using (var readToken = m_Lock.CreateReadToken())
            {
                readToken.Acquire();
                m_Items.CopyTo(array, arrayIndex);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // No token is taken here; the enumerator receives the lock itself.
            return new ThreadSafeEnumerator<T>(m_Items, m_Lock);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public T[] ToArray()
        {
            using (var readToken = m_Lock.CreateReadToken())
            {
                readToken.Acquire();

                // Sizing and copying happen within one read acquisition, so the array length
                // matches what CopyTo fills; with 4 items, a 4-slot array is filled from index 0.
                var array = new T[m_Items.Count];
                m_Items.CopyTo(array, 0);
                return array;
            }
        }

        /// <summary>
        /// A thread-safe wrapper around the AsReadOnly method
        /// </summary>
        public ThreadSafeReadOnlyCollection<T> AsReadOnly()
        {
            // This passes this wrapper rather than m_Items, so the read-only view goes through the
            // same lock.
            return new ThreadSafeReadOnlyCollection<T>(this);
        }
    }
}
