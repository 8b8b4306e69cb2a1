using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DalroVio.Audio.Common.Windows.Zones.SubZones {
    /// <summary>
    /// The <see cref="ISubZoneable"/>s assigned to a sub-zone. Adding or removing an item also updates the item's own <see cref="ISubZoneable.SubZones"/>.
    /// </summary>
    public class SubZoneableCollection : IReadOnlyList<ISubZoneable>, INotifyCollectionChanged {
        private readonly List<ISubZoneable> m_subZoneables = new List<ISubZoneable>();
        private readonly object m_lock = new object();

        public SubZoneableCollection(ISubZone parent) {
            Parent = parent ?? throw new System.ArgumentNullException(nameof(parent));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The parent sub-zone of the collection.
        /// </summary>
        public ISubZone Parent { get; }

        public int Count { get { lock (m_lock) { return m_subZoneables.Count; } } }

        public ISubZoneable this[int index] { get { lock (m_lock) { return m_subZoneables[index]; } } }

        public bool Contains(ISubZoneable item) {
            lock (m_lock) {
                return m_subZoneables.Contains(item);
            }
        }

        /// <summary>
        /// Adds the item when the sub-zone accepts it, the item accepts the sub-zone, it is not there yet and the item's sub-zones take the sub-zone.
        /// </summary>
        /// <returns>True if the item was added</returns>
        public bool TryAdd(ISubZoneable item) {
            if (item == null || !Parent.CanBeAssignedTo(item) || !item.CanBeAssignedTo(Parent)) {
                return false;
            }
            int index;
            lock (m_lock) {
                if (m_subZoneables.Contains(item) || !item.SubZones._Add(Parent)) {
                    return false;
                }
                m_subZoneables.Add(item);
                index = m_subZoneables.Count - 1;
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            return true;
        }

        /// <summary>
        /// Removes the item from the sub-zone and the sub-zone from the item's sub-zones.
        /// </summary>
        public bool Remove(ISubZoneable item) {
            if (item == null) {
                return false;
            }
            int index;
            lock (m_lock) {
                index = m_subZoneables.IndexOf(item);
                if (index < 0) {
                    return false;
                }
                m_subZoneables.RemoveAt(index);
            }
            item.SubZones._Remove(Parent);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            return true;
        }

        /// <summary>
        /// Removes every item one by one, so each raises its own remove.
        /// </summary>
        public void Clear() {
            foreach (var item in this) {
                Remove(item);
            }
        }

        public IEnumerator<ISubZoneable> GetEnumerator() {
            lock (m_lock) {
                return m_subZoneables.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
