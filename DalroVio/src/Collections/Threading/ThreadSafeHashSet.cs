using DalroVio.Collections.LinqOverrides;
using DalroVio.Extensions;
using DalroVio.Threading;
using System.Collections;
using System.Runtime.Serialization;

namespace DalroVio.Collections.Threading
{
    /// <summary>A thread-safe modification of the <see cref="HashSet{T}" />.</summary>
    /// <typeparam name="T">The type of the items within this <see cref="ISet{T}" />.</typeparam>
    [Serializable]
    public class ThreadSafeHashSet<T> : BaseLinqOverridable<T>, IThreadSafeCollection<T>, IThreadSafeReadOnlyCollection<T>, ISet<T>, IReadOnlySet<T>
    {
        /// <summary>The <see cref="ReaderWriterLockSlim" /> to use in case of thread-safe access.</summary>
        [NonSerialized]
        private ReaderWriterLockSlim m_lock;

        /// <summary>The number of items within this collection.</summary>
        public virtual int Count
        {
            get
            {
                // The count is read under the lock, but it may change as soon as the lock is
                // released.
                using (ReadLockToken token = m_lock.CreateReadToken())
                {
                    token.Acquire();

                    return this.Set.Count;
                }
            }
        }

        /// <summary>Checks if this collection can only read the items and is not able to add or remove anything meaning it is readonly.</summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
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

        /// <summary>[LinqOverrides]</summary>
        protected override IEnumerable<T> EnumerableItems
        {
            get
            {
                // Items exposed to the LINQ overrides come straight from the set without taking
                // the lock.
                return this.Set;
            }
        }

        /// <summary>[Shortcut] A <see cref="HashSet{T}" /> to use within this one.</summary>
        protected HashSet<T> Set { get; }

        /// <summary>Constructs an instance of this collection.</summary>
        public ThreadSafeHashSet()
            : this(new ReaderWriterLockSlim())
        { }

        /// <summary>Constructs an instance of this collection.</summary>
        /// <param name="items">The items to add.</param>
        public ThreadSafeHashSet(IEnumerable<T> items)
            : this(items, new ReaderWriterLockSlim())
        { }

        /// <summary>Constructs an instance of this collection.</summary>
        /// <param name="readWriteLock">The <see cref="ReaderWriterLockSlim" /> which object to use during thread-safe access.</param>
        public ThreadSafeHashSet(ReaderWriterLockSlim readWriteLock)
            : this(null, readWriteLock)
        { }

        /// <summary>Constructs an instance of this collection.</summary>
        /// <param name="items">The items to add.</param>
        /// <param name="readWriteLock">The <see cref="ReaderWriterLockSlim" /> which object to use during thread-safe access.</param>
        public ThreadSafeHashSet(IEnumerable<T> items, ReaderWriterLockSlim readWriteLock)
        {
            m_lock = readWriteLock;

            // A null item source gives an empty set. Duplicates in the source collapse to a single
            // entry, so [1, 1, 2] gives a count of 2.
            this.Set = items != null ? new HashSet<T>(items) : new HashSet<T>();
        }

        /// <summary>
        /// The lock is not serialized, so a fresh one is created on deserialization. A lock shared
        /// with other collections before serialization is not shared afterwards.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            m_lock = new ReaderWriterLockSlim();
        }

        /// <summary>Removes all items that match the conditions defined within the <see cref="Predicate{T}" />.</summary>
        /// <param name="match">A <see cref="Predicate{T}" />.</param>
        /// <returns>The amount of items that have been removed.</returns>
        public int RemoveWhere(Predicate<T> match)
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                // The predicate runs while the write lock is held. It must not use this set
                // through its locking members, and it blocks every reader until it returns.
                return Set.RemoveWhere(match);
            }
        }

        /// <summary>Adds an item to this collection.</summary>
        /// <param name="item">The item to add.</param>
        /// <returns>True if the item was added, false if it already existed and thus was not added.</returns>
        public bool Add(T item)
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                return Set.Add(item);
            }
        }

        /// <summary>Removes all elements in the specified collection from the current <see cref="ISet{T}" /> object.</summary>
        /// <param name="other">The collection of items to remove from the set.</param>
        public void ExceptWith(IEnumerable<T> other)
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                // The other collection is enumerated under this set's write lock. Passing this
                // same instance as other would need a read lock inside the write lock.
                Set.ExceptWith(other);
            }
        }

        /// <summary>Modifies the current <see cref="ISet{T}" /> object to contain only elements that are present in that object and in the specified collection.</summary>
        /// <param name="other">The collection to compare to the current <see cref="ISet{T}" /> object.</param>
        public void IntersectWith(IEnumerable<T> other)
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                Set.IntersectWith(other);
            }
        }

        /// <summary>Determines whether the current <see cref="ISet{T}" /> object is a proper (strict) subset of a specified collection.</summary>
        /// <param name="other">The collection to compare to the current <see cref="ISet{T}" /> object.</param>
        /// <returns>True if the current <see cref="ISet{T}" /> object is a correct subset of other, otheriwse False.</returns>
        public bool IsProperSubsetOf(IEnumerable<T> other)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                // The other sequence is enumerated inside the read lock, so a slow or blocking
                // sequence holds off writers for that time.
                return Set.IsProperSubsetOf(other);
            }
        }

        /// <summary>Determines whether the current <see cref="ISet{T}" /> object is a proper (strict) superset of a specified collection.</summary>
        /// <param name="other">he collection to compare to the current <see cref="ISet{T}" /> object.</param>
        /// <returns>True if the current <see cref="ISet{T}" /> object is a correct superset of other, otheriwse False.</returns>
        public bool IsProperSupersetOf(IEnumerable<T> other)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                return Set.IsProperSupersetOf(other);
            }
        }

        /// <summary>Determines whether a set is a subset of a specified collection.</summary>
        /// <param name="other">The collection to compare to the current <see cref="ISet{T}" /> object.</param>
        /// <returns>True if the current <see cref="ISet{T}" /> object is a subset of other, otheriwse False.</returns>
        public bool IsSubsetOf(IEnumerable<T> other)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                return Set.IsSubsetOf(other);
            }
        }

        /// <summary>Determines whether the current <see cref="ISet{T}" /> object is a superset of a specified collection.</summary>
        /// <param name="other">The collection to compare to the current <see cref="ISet{T}" /> object.</param>
        /// <returns>True if the current <see cref="ISet{T}" /> object is a superset of other, otheriwse False.</returns>
        public bool IsSupersetOf(IEnumerable<T> other)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                return Set.IsSupersetOf(other);
            }
        }

        /// <summary>Determines whether the current <see cref="ISet{T}" /> object overlaps the specified collection.</summary>
        /// <param name="other">The collection to compare to the current <see cref="ISet{T}" /> object.</param>
        /// <returns>True if the current <see cref="ISet{T}" /> object and other have at least one common element, otherwise False.</returns>
        public bool Overlaps(IEnumerable<T> other)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                return Set.Overlaps(other);
            }
        }

        /// <summary>Determines whether the current <see cref="ISet{T}" /> object and a specified collection contain the same elements.</summary>
        /// <param name="other">The collection to compare to the current <see cref="ISet{T}" /> object.</param>
        /// <returns>True if the current <see cref="ISet{T}" /> object is equal to other, otherwise False.</returns>
        public bool SetEquals(IEnumerable<T> other)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                return Set.SetEquals(other);
            }
        }

        /// <summary>Modifies the current <see cref="ISet{T}" /> object to contain only elements that are present either in that object or in the specified collection, but not both.</summary>
        /// <param name="other">The collection to compare to the current <see cref="ISet{T}" /> object.</param>
        public void SymmetricExceptWith(IEnumerable<T> other)
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                Set.SymmetricExceptWith(other);
            }
        }

        /// <summary>Modifies the current <see cref="ISet{T}" /> object to contain all elements that are present in itself, the specified collection, or both.</summary>
        /// <param name="other">The collection to compare to the current <see cref="ISet{T}" /> object.</param>
        public void UnionWith(IEnumerable<T> other)
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                Set.UnionWith(other);
            }
        }

        /// <summary>Adds an item to this collection.</summary>
        /// <param name="item">The item to add.</param>
        void ICollection<T>.Add(T item)
        {
            // The explicit ICollection member drops the bool result; whether a duplicate was
            // skipped is lost.
            Add(item);
        }

        /// <summary>Clears all items from this collection.</summary>
        public void Clear()
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                Set.Clear();
            }
        }

        /// <summary>Checks if an item exists within this collection.</summary>
        /// <param name="item">The item to check for.</param>
        /// <returns>True if the item exists, otherwise false.</returns>
        public bool Contains(T item)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                return Set.Contains(item);
            }
        }

        /// <summary>Copies the items of this collection to a <see cref="Array" />, starting at a particular <see cref="Array" /> index.</summary>
        /// <param name="array">The one-dimensional <see cref="Array" /> that is the destination of the elements copied from this collection. The <see cref="Array" /> must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                // The read lock keeps the count fixed while copying, so the array needs room for
                // Count items starting at arrayIndex.
                Set.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>Removes an item from this collection.</summary>
        /// <param name="item">The item to remove.</param>
        /// <returns>True if the item was removed, otherwise false.</returns>
        public bool Remove(T item)
        {
            using (WriteLockToken token = m_lock.CreateWriteToken())
            {
                token.Acquire();

                return Set.Remove(item);
            }
        }

        /// <summary>Gets the enumerator for this collection.</summary>
        /// <returns>Returns the <see cref="IEnumerator{T}" />.</returns>
        public override IEnumerator<T> GetEnumerator()
        {
            // This iterator takes the read lock on the first MoveNext and keeps it until the loop
            // ends or the enumerator is disposed. Writers wait throughout, and modifying the set
            // inside the loop on the same thread throws unless the lock allows recursion.
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                foreach (T item in Set)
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
            // No lock is taken here. The caller must hold this set's lock for as long as the
            // returned enumerator is in use.
            return Set.GetEnumerator();
        }
    }
}
