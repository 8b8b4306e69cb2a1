using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DalroVio.Audio.Common.Windows.Zones.SubZones {
    /// <summary>
    /// The sub-zones an <see cref="ISubZoneable"/> is assigned to. It is filled by <see cref="SubZoneableCollection"/> when the sub-zoneable is added to or removed from a sub-zone, so both sides stay in step.
    /// </summary>
    public class SubZoneCollection : IReadOnlyList<ISubZone>, INotifyCollectionChanged {
        private readonly List<ISubZone> m_subZones = new List<ISubZone>();
        private readonly object m_lock = new object();

        public SubZoneCollection(ISubZoneable parent, int? maxSubZones = null) {
            Parent = parent ?? throw new System.ArgumentNullException(nameof(parent));
            MaxSubZones = maxSubZones;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The <see cref="ISubZoneable"/> owning this collection.
        /// </summary>
        public ISubZoneable Parent { get; }

        /// <summary>
        /// The maximum number of sub-zones allowed, or null if unlimited.
        /// </summary>
        public int? MaxSubZones { get; }

        public int Count { get { lock (m_lock) { return m_subZones.Count; } } }

        public ISubZone this[int index] { get { lock (m_lock) { return m_subZones[index]; } } }

        public int IndexOf(ISubZone subZone) {
            lock (m_lock) {
                return m_subZones.IndexOf(subZone);
            }
        }

        public bool Contains(ISubZone subZone) => IndexOf(subZone) >= 0;

        /// <summary>
        /// Adds the subZone unless it is already there or the maximum is reached. Called by the subZone's <see cref="SubZoneableCollection"/>.
        /// </summary>
        internal bool _Add(ISubZone subZone) {
            int index;
            lock (m_lock) {
                if (m_subZones.Contains(subZone) || (MaxSubZones.HasValue && m_subZones.Count >= MaxSubZones.Value)) {
                    return false;
                }
                m_subZones.Add(subZone);
                index = m_subZones.Count - 1;
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, subZone, index));
            return true;
        }

        /// <summary>
        /// Removes the subZone. Called by the subZone's <see cref="SubZoneableCollection"/>.
        /// </summary>
        internal bool _Remove(ISubZone subZone) {
            int index;
            lock (m_lock) {
                index = m_subZones.IndexOf(subZone);
                if (index < 0) {
                    return false;
                }
                m_subZones.RemoveAt(index);
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, subZone, index));
            return true;
        }

        public IEnumerator<ISubZone> GetEnumerator() {
            lock (m_lock) {
                return m_subZones.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
