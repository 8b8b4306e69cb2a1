using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DalroVio.Audio.Common.Windows.Zones {
    /// <summary>
    /// The zones an <see cref="IZoneable"/> is assigned to. It is filled by <see cref="ZoneableCollection"/> when the zoneable is added to or removed from a zone, so both sides stay in step.
    /// </summary>
    public class ZoneCollection : IReadOnlyList<IZone>, INotifyCollectionChanged {
        private readonly List<IZone> m_zones = new List<IZone>();
        private readonly object m_lock = new object();

        public ZoneCollection(IZoneable parent, int? maxZones = null) {
            Parent = parent ?? throw new System.ArgumentNullException(nameof(parent));
            MaxZones = maxZones;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The <see cref="IZoneable"/> owning this collection.
        /// </summary>
        public IZoneable Parent { get; }

        /// <summary>
        /// The maximum number of zones allowed, or null if unlimited.
        /// </summary>
        public int? MaxZones { get; }

        public int Count { get { lock (m_lock) { return m_zones.Count; } } }

        public IZone this[int index] { get { lock (m_lock) { return m_zones[index]; } } }

        public int IndexOf(IZone zone) {
            lock (m_lock) {
                return m_zones.IndexOf(zone);
            }
        }

        public bool Contains(IZone zone) => IndexOf(zone) >= 0;

        /// <summary>
        /// Adds the zone unless it is already there or the maximum is reached. Called by the zone's <see cref="ZoneableCollection"/>.
        /// </summary>
        internal bool _Add(IZone zone) {
            int index;
            lock (m_lock) {
                if (m_zones.Contains(zone) || (MaxZones.HasValue && m_zones.Count >= MaxZones.Value)) {
                    return false;
                }
                m_zones.Add(zone);
                index = m_zones.Count - 1;
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, zone, index));
            return true;
        }

        /// <summary>
        /// Removes the zone. Called by the zone's <see cref="ZoneableCollection"/>.
        /// </summary>
        internal bool _Remove(IZone zone) {
            int index;
            lock (m_lock) {
                index = m_zones.IndexOf(zone);
                if (index < 0) {
                    return false;
                }
                m_zones.RemoveAt(index);
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, zone, index));
            return true;
        }

        public IEnumerator<IZone> GetEnumerator() {
            lock (m_lock) {
                return m_zones.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
