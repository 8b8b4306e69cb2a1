using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DalroVio.Audio.Common.Windows.Zones {
    /// <summary>
    /// The <see cref="IZoneable"/>s assigned to a zone. Adding or removing an item also updates the item's own <see cref="IZoneable.Zones"/>.
    /// </summary>
    public class ZoneableCollection : IReadOnlyList<IZoneable>, INotifyCollectionChanged {
        private readonly List<IZoneable> m_zoneables = new List<IZoneable>();
        private readonly object m_lock = new object();

        public ZoneableCollection(IZone parent) {
            Parent = parent ?? throw new System.ArgumentNullException(nameof(parent));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The parent zone of the collection.
        /// </summary>
        public IZone Parent { get; }

        public int Count { get { lock (m_lock) { return m_zoneables.Count; } } }

        public IZoneable this[int index] { get { lock (m_lock) { return m_zoneables[index]; } } }

        public bool Contains(IZoneable item) {
            lock (m_lock) {
                return m_zoneables.Contains(item);
            }
        }

        /// <summary>
        /// Adds the item when the zone accepts it, the item accepts the zone, it is not there yet and the item's zones take the zone.
        /// </summary>
        /// <returns>True if the item was added</returns>
        public bool TryAdd(IZoneable item) {
            if (item == null || !Parent.CanBeAssignedTo(item) || !item.CanBeAssignedTo(Parent)) {
                return false;
            }
            int index;
            lock (m_lock) {
                if (m_zoneables.Contains(item) || !item.Zones._Add(Parent)) {
                    return false;
                }
                m_zoneables.Add(item);
                index = m_zoneables.Count - 1;
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            return true;
        }

        /// <summary>
        /// Removes the item from the zone and the zone from the item's zones.
        /// </summary>
        public bool Remove(IZoneable item) {
            if (item == null) {
                return false;
            }
            int index;
            lock (m_lock) {
                index = m_zoneables.IndexOf(item);
                if (index < 0) {
                    return false;
                }
                m_zoneables.RemoveAt(index);
            }
            item.Zones._Remove(Parent);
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

        public IEnumerator<IZoneable> GetEnumerator() {
            lock (m_lock) {
                return m_zoneables.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
