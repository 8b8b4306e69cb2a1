/*
 * Extends the locking collection wrapper with IList<T> and IList members. Index reads take a read
 * token on the inherited Lock, while Insert, RemoveAt and indexer writes take a write token. The
 * list is held twice, by the base as ICollection<T> and here as IList<T>, and both references
 * point at the same object. Non-generic IList members cast their object arguments to T and forward
 * to the generic members.
 */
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
    public class ThreadSafeList<T> : ThreadSafeCollection<T>, IList<T>, IList
    {
        /// <summary>
        /// This is the same object the base constructor received, kept typed as IList&lt;T&gt; so
        /// that index-based calls need no cast.
        /// </summary>
        private readonly IList<T> m_Items;

        protected new IList<T> Items
        {
            get { return m_Items; }
        }

        bool IList.IsFixedSize
        {
            get
            {
                var list = m_Items as IList;
                // Reports false when the inner list does not implement the non-generic IList.
                return (list != null && list.IsFixedSize);
            }
        }

        bool IList.IsReadOnly
        {
            get { return ((ICollection<T>) this).IsReadOnly; }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            // The cast to T throws InvalidCastException for a value of another type.
            set { this[index] = (T) value; }
        }

        public T this[int index]
        {
            get
            {
                using (var readToken = Lock.CreateReadToken())
                {
                    readToken.Acquire();
                    return m_Items[index];
                }
            }
            set
            {
                using (var writeToken = Lock.CreateWriteToken())
                {
                    writeToken.Acquire();
                    m_Items[index] = value;
                }
            }
        }

        public ThreadSafeList(ReaderWriterLockSlim readerWriterLock) : this(new List<T>(), readerWriterLock)
        {
        }

        public ThreadSafeList(List<T> list, ReaderWriterLockSlim readerWriterLock)
            : base(list, readerWriterLock)
        {
            m_Items = list;
        }

        /// <summary>
        /// Overload resolution picks the IList&lt;T&gt; constructor here, so this instance gets its
        /// own new lock through the base constructor.
        /// </summary>
        public ThreadSafeList() : this(new List<T>())
        {
        }

        public ThreadSafeList(IList<T> list)
            : base(list)
        {
            m_Items = list;
        }

        int IList.Add(object value)
        {
            using (var writeToken = Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                // The count is read under the same write token as the add, so the returned index
                // is where the item lands when the inner list appends; with 3 items, the call
                // returns 3.
                var index = m_Items.Count;
                m_Items.Add((T) value);
                return index;
            }
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (T) value);
        }

        void IList.Remove(object value)
        {
            // The bool result of Remove is discarded because IList.Remove returns void.
            Remove((T) value);
        }

        bool IList.Contains(object value)
        {
            return Contains((T) value);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf((T) value);
        }


        public void Insert(int index, T item)
        {
            using (var writeToken = Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                m_Items.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            using (var writeToken = Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                m_Items.RemoveAt(index);
            }
        }

        public int IndexOf(T item)
        {
            using (var readToken = Lock.CreateReadToken())
            {
                readToken.Acquire();
                return m_Items.IndexOf(item);
            }
        }

        /// <summary>
        /// A thread-safe wrapper around the AsReadOnly method
        /// </summary>
        public new ThreadSafeReadOnlyList<T> AsReadOnly()
        {
            // This hides the base AsReadOnly, so a caller holding a ThreadSafeCollection<T>
            // reference gets the base version instead.
            return new ThreadSafeReadOnlyList<T>(this);
        }

    }
}
