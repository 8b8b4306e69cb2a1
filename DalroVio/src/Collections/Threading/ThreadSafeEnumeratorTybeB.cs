using System.Collections;
using DalroVio.BaseImplementations;
using DalroVio.Extensions;

namespace DalroVio.Collections.Threading
{
    /// <summary>A thread-safe enumerator of type B by using <see cref="ReadLockToken" />.</summary>
    /// <typeparam name="T">The type of the items to be enumerated.</typeparam>
    public class ThreadSafeEnumeratorTybeB<T> : DisposableBase, IEnumerator<T>
    {
        /// <summary>The internal enumerator.</summary>
        private readonly IEnumerator<T> m_enumerator;

        /// <summary>The <see cref="ReaderWriterLockSlim" /> to use in case of thread-safe access.</summary>
        private readonly ReaderWriterLockSlim m_lock;

        /// <summary>Gets the <see cref="object" /> at the current position within the enumerable.</summary>
        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        /// <summary>Gets the <see cref="T" /> at the current position within the enumerable.</summary>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="IEnumerator.MoveNext" /> was not called before. </exception>
        /// <exception cref="ObjectDisposedException">Thrown when the enumerator was disposed before and is not able to continue enumeration.</exception>
        public T Current
        {
            get
            {
                // Unlike the iterator enumerators, this type takes the read lock anew for each
                // call and releases it before returning. Writers can therefore run between two
                // MoveNext calls. The inner enumerator then behaves as its source defines for a
                // changed collection, which for Dictionary and HashSet means an
                // InvalidOperationException on the next MoveNext.
                using (ReadLockToken token = m_lock.CreateReadToken())
                {
                    token.Acquire();

                    return m_enumerator.Current;
                }
            }
        }

        /// <summary>Constructs an instance of this enumerator.</summary>
        /// <param name="enumerable">The <see cref="IEnumerable{T}" />.</param>
        /// <param name="readWriteLock">The <see cref="ReaderWriterLockSlim" /> to use in case of thread-safe access.</param>
        /// <exception cref="ArgumentNullException">If the provided <paramref name="enumerable" /> or the <paramref name="readWriteLock" /> is null.</exception>
        public ThreadSafeEnumeratorTybeB(IEnumerable<T> enumerable, ReaderWriterLockSlim readWriteLock)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException("enumerable");
            }

            m_lock = readWriteLock ?? throw new ArgumentNullException("readWriteLock");

            // The unsafe enumerator is used because the lock is managed here per call. A locking
            // enumerator would hold a read lock from the first MoveNext until disposal.
            m_enumerator = enumerable.GetUnsafeEnumerator();
        }

        /// <summary>Disposes all unmanaged resources.</summary>
        protected override void DisposeUnmanagedResources()
        {
            // Disposal does not take the lock, so it can run even while a writer holds it.
            m_enumerator.Dispose();

            base.DisposeUnmanagedResources();
        }

        /// <summary>Moves the current position to the next item within the enumerable.</summary>
        /// <exception cref="ObjectDisposedException">Thrown when the enumerator was disposed before and is not able to continue enumeration.</exception>
        public bool MoveNext()
        {
            using(ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                // Returns false once the source is exhausted; Current is then not meaningful.
                return m_enumerator.MoveNext();
            }
        }

        /// <summary>Resets the enumerable to its initial position.</summary>
        /// <exception cref="InvalidOperationException">Thrown if the enumerable does not support reset of its current position.</exception>
        /// <exception cref="ObjectDisposedException">Thrown when the enumerator was disposed before and is not able to continue enumeration.</exception>
        public void Reset()
        {
            using (ReadLockToken token = m_lock.CreateReadToken())
            {
                token.Acquire();

                // Many enumerators, including iterator blocks, throw NotSupportedException on
                // Reset.
                m_enumerator.Reset();
            }
        }
    }
}
