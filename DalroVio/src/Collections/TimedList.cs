/*
 * Keeps a list of values in which each value also carries a timestamp, while callers see a plain
 * IList<T> of the values. Each stored element is a TimedEntry<T> that pairs Data with Timestamp.
 * Add, Insert and the indexer setter each wrap the value in a new TimedEntry. Lookups by value
 * (IndexOf, Contains, Remove, GetTimestamp(T)) scan from the front using object.Equals and act on
 * the first match. The nested Enumerator walks the same backing list by index and yields only
 * Data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DalroVio.Collections
{
	/// <summary>
	/// A wrapper for a list of TimedEntry<T> items.
	/// The wrapper provides System.Collections.Generic.IList<T> conversion
	/// </summary>
	public class TimedList<T> : IList<T>
	{
		#region Constructors/Destructor

		public TimedList()
		{
			m_list = new List<TimedEntry<T>>();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the timestamp of an item
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The index is less than zero, -OR- index is equal to or greater than <see cref="Count"/>.
		/// </exception>
		public DateTime GetTimestamp(int index)
		{
			// An index outside 0..Count-1 is not checked here; the ArgumentOutOfRangeException
			// comes from the List<T> indexer.
			return m_list[index].Timestamp;
		}

		/// <summary>
		/// Gets the timestamp of the specified element
		/// </summary>
		public DateTime? GetTimestamp(T item)
		{
			// Find the item
			foreach (TimedEntry<T> timedEntry in m_list)
			{
				// Yes?
				if (Equals(timedEntry.Data, item))
					return timedEntry.Timestamp;
			}

			// If we reach this point, the item doesn't exist
			return null;
		}

		#endregion

		#region Properties

		public T this[int index]
		{
			get
			{
				return m_list[index].Data;
			}
			set
			{
				// The whole entry is replaced rather than its Data, so the element at index gets a
				// new TimedEntry and its earlier timestamp is discarded.
				m_list[index] = new TimedEntry<T>(value);
			}
		}

		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}

		/// <summary>
		/// This is an explicit interface implementation, so it is reachable only through an
		/// ICollection&lt;T&gt; or IList&lt;T&gt; reference.
		/// </summary>
		bool ICollection<T>.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Methods

		public void Add(T item)
		{
			m_list.Add(new TimedEntry<T>(item));
		}

		public void Clear()
		{
			m_list.Clear();
		}

		public bool Contains(T item)
		{
			return IndexOf(item) != -1;
		}

		/// <summary>
		/// Each Data is written at i + arrayIndex with no length check first. With Count 3,
		/// arrayIndex 2 and an array of length 4, slots 2 and 3 are filled and the third write
		/// throws IndexOutOfRangeException.
		/// </summary>
		public void CopyTo(T[] array, int arrayIndex)
		{
			for (int i = 0; i < m_list.Count; ++i)
				array[i + arrayIndex] = m_list[i].Data;
		}

		public bool Remove(T item)
		{
			for (int i = 0; i < m_list.Count; ++i)
			{
				// Found it?
				if (Equals(item, m_list[i].Data))
				{
					// Only the first equal element is removed, and the method returns at once, so
					// the index shift made by RemoveAt does not affect the loop.
					m_list.RemoveAt(i);
					return true;
				}
			}

			// The item wasn't found
			return false;
		}

		#endregion

		#region IEnumerable<T> Members

		public IEnumerator<T> GetEnumerator()
		{
			// The enumerator reads the live backing list and keeps no version, so changing the
			// list during a foreach does not throw; later elements may be skipped or seen twice.
			return new Enumerator(m_list);
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new Enumerator(m_list);
		}

		#endregion

		#region IList<T> Members

		/// <summary>
		/// The static object.Equals treats two nulls as equal, so a null item matches the first
		/// null entry; -1 signals absence, which Contains relies on.
		/// </summary>
		public int IndexOf(T item)
		{
			for (int i = 0; i < m_list.Count; ++i)
			{
				// Found it?
				if (Equals(item, m_list[i].Data))
				{
					return i;
				}
			}

			// We didn't find the item
			return -1;
		}

		public void Insert(int index, T item)
		{
			m_list.Insert(index, new TimedEntry<T>(item));
		}

		public void RemoveAt(int index)
		{
			m_list.RemoveAt(index);
		}

		#endregion

		/// <summary>
		/// A struct enumerator whose position starts at -1, before the first element, so the first
		/// MoveNext moves it to index 0.
		/// </summary>
		public struct Enumerator : IEnumerator<T>
		{
			#region Construction/Destruction

			public Enumerator(List<TimedEntry<T>> list)
			{
				m_list = list;
				m_current = -1;
			}

			#endregion

			#region IEnumerator Members

			public void Dispose()
			{
				// Dispose only rewinds the position; the list reference is kept.
				m_current = -1;
			}

			public bool MoveNext()
			{
				// The null check makes MoveNext on default(Enumerator) return false. At the end
				// the position stays on the last index instead of moving past it.
				if (m_list != null && m_current < m_list.Count - 1)
				{
					m_current++;
					return true;
				}

				return false;
			}

			object IEnumerator.Current
			{
				get
				{
					// Reading Current before the first MoveNext, or after Reset, indexes -1 and
					// throws from the List<T> indexer.
					return m_list[m_current].Data;
				}
			}

			public void Reset()
			{
				m_current = -1;
			}

			#endregion

			#region IEnumerator<T> Members

			public T Current
			{
				get
				{
					return m_list[m_current].Data;
				}
			}

			#endregion

			#region Fields

			private int m_current;
			private readonly List<TimedEntry<T>> m_list;

			#endregion
		}
		/// <summary>
		/// A wrapper around the internal list
		/// </summary>
		private readonly List<TimedEntry<T>> m_list;
	}
}
