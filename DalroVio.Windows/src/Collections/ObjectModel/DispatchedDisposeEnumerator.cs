using System;
using System.Collections;
using System.Collections.Generic;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;

namespace DalroVio.Windows.Collections.ObjectModel
{
    /// <summary>
    /// Enumerates a <see cref="ThreadSafeList{T}"/> without keeping its read lock across the enumeration.
    /// Bindings on the UI thread enumerate collections and dispose the enumerator late or not at all, and a
    /// <see cref="System.Threading.ReaderWriterLockSlim"/> read lock must be released on the thread that took it:
    /// the items are copied under the read lock when the enumerator is created, so disposing it releases nothing
    /// and can happen on any thread.
    /// </summary>
    /// <typeparam name="T">The item type</typeparam>
    public sealed class DispatchedDisposeEnumerator<T> : IEnumerator<T>
    {
        private readonly T[] m_items;
        private int m_index = -1;

        public DispatchedDisposeEnumerator(ThreadSafeList<T> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            using (var readToken = list.Lock.CreateReadToken())
            {
                readToken.Acquire();
                m_items = new T[list.Count];
                for (int i = 0; i < m_items.Length; i++)
                {
                    m_items[i] = list[i];
                }
            }
        }

        public T Current
        {
            get
            {
                if (m_index < 0 || m_index >= m_items.Length)
                {
                    throw new InvalidOperationException("The enumerator is not positioned on an item");
                }

                return m_items[m_index];
            }
        }

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            if (m_index < m_items.Length)
            {
                m_index++;
            }

            return m_index < m_items.Length;
        }

        public void Reset()
        {
            m_index = -1;
        }

        public void Dispose()
        {
            m_index = m_items.Length;
        }
    }
}
