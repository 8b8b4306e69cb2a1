/*
 * Holds the named groups of one Disabler in a dictionary keyed by name. Each entry pairs a group
 * with weak references to its member elements. _Attach creates a group on first use and raises an
 * Add notification. After every attach or detach, Purge drops dead references and removes any
 * group left with none, raising a Remove notification. Outside code gets a read-only view: Add,
 * Remove and Clear throw.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DalroVio.Controls.Decorators
{
	public sealed class DisablerGroupCollection : ICollection<DisablerGroup>, INotifyCollectionChanged
	{
		/// <summary>
		/// Maps a group name to its entry. Count is therefore the number of live groups, not the
		/// number of elements.
		/// </summary>
		private readonly Dictionary<string, DisablerEntry> m_Register;

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		bool System.Collections.Generic.ICollection<DisablerGroup>.IsReadOnly { get { return true; } }
		public int Count { get { return m_Register.Count; } }

		internal DisablerGroupCollection()
		{
			m_Register = new Dictionary<string, DisablerEntry>();
		}

		void ICollection<DisablerGroup>.Add(DisablerGroup item)
		{
			throw new InvalidOperationException("The collection is read-only");
		}
		bool ICollection<DisablerGroup>.Remove(DisablerGroup item)
		{
			throw new InvalidOperationException("The collection is read-only");
		}
		void ICollection<DisablerGroup>.Clear()
		{
			throw new InvalidOperationException("The collection is read-only");
		}

		public bool Contains(DisablerGroup item)
		{
			// Membership is decided by name alone. Any group object with a registered name counts
			// as contained.
			return item == null ? false : m_Register.ContainsKey(item.Name);
		}

		/// <summary>
		/// No bounds check is made: an array too short for Count items from arrayIndex fails when
		/// the array is indexed.
		/// </summary>
		public void CopyTo(DisablerGroup[] array, int arrayIndex)
		{
			var index = arrayIndex;
			foreach (var kvp in m_Register)
			{
				array[index] = kvp.Value.Group;
				++index;
			}
		}

		public IEnumerator<DisablerGroup> GetEnumerator()
		{
			// Wraps the dictionary enumerator, so attaching or detaching during a foreach makes
			// the dictionary enumerator throw.
			return new InnerEnumerator(m_Register);
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		internal DisablerGroup _Attach(UIElement element, string groupName)
		{
			DisablerEntry entry;
			// The first attach under a name creates the group. Later attaches reuse it and raise
			// no notification.
			if (!m_Register.TryGetValue(groupName, out entry))
			{
				DisablerGroup group = new DisablerGroup(groupName);
				entry = new DisablerEntry(group);
				m_Register.Add(groupName, entry);
				var collectionChanged = this.CollectionChanged;
				if (collectionChanged != null)
				{
					collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, group));
				}
			}
			entry.Group._Attach(element);
			// One reference is added per call, so an element attached twice under one name holds
			// two references.
			entry.References.Add(new System.WeakReference(element));
			this.Purge();
			return entry.Group;
		}
		internal void _Detach(UIElement element, string groupName)
		{
			DisablerEntry entry;
			if (m_Register.TryGetValue(groupName, out entry))
			{
				// Only a live reference to this exact element is matched. If none matches, no
				// reference is removed, but the group's own detach still runs.
				WeakReference weakReference = entry.References.FirstOrDefault(r => r.IsAlive && r.Target == element);
				entry.Group._Detach(element);
				entry.References.Remove(weakReference);
			}
			this.Purge();
		}

		private void Purge()
		{
			DisablerEntry entry;
			// Keys are copied first because removing from a dictionary while enumerating it
			// throws.
			foreach (var key in m_Register.Keys.ToArray())
			{
				if (m_Register.TryGetValue(key, out entry))
				{
					this.Purge(entry);
					if (entry.References.Count == 0)
					{
						m_Register.Remove(key);
						if (CollectionChanged != null)
						{
							CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, entry.Group));
						};
					}
				}
			}
		}
		private void Purge(DisablerEntry entry)
		{
			// Walking backwards keeps the indexes of unvisited items valid after RemoveAt.
			for (int i = entry.References.Count - 1; i >= 0; --i)
			{
				if (!entry.References[i].IsAlive)
					entry.References.RemoveAt(i);
			}
		}

		private class DisablerEntry
		{
			private readonly DisablerGroup m_Group;
			private readonly List<System.WeakReference> m_References;

			public DisablerGroup Group { get { return m_Group; } }
			public List<System.WeakReference> References { get { return m_References; } }

			public DisablerEntry(DisablerGroup group)
			{
				m_Group = group;
				m_References = new List<System.WeakReference>();
			}
		}
		private struct InnerEnumerator : IEnumerator<DisablerGroup>, System.Collections.IEnumerator, IDisposable
		{
			private IEnumerator<KeyValuePair<string, DisablerEntry>> m_Enumerator;

			public DisablerGroup Current { get { return m_Enumerator.Current.Value.Group; } }
			object System.Collections.IEnumerator.Current { get { return this.Current; } }

			public InnerEnumerator(Dictionary<string, DisablerEntry> register)
			{
				m_Enumerator = register.GetEnumerator();
			}

			public bool MoveNext()
			{
				return m_Enumerator.MoveNext();
			}
			public void Reset()
			{
				m_Enumerator.Reset();
			}

			public void Dispose()
			{
				// The field is cleared before disposing, so a second Dispose does nothing.
				var enumerator = m_Enumerator;
				if (enumerator !=  null)
				{
					m_Enumerator = null;
					enumerator.Dispose();
				}
			}
		}
	}
}
