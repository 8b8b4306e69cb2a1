/*
 * Holds the zoneables that belong to one parent zone and keeps the list in step with each item's
 * own Zones list. An item is added only when the parent and the item each accept the assignment
 * and item.Zones._Add(parent) succeeds. After the write lock is released, the item is signalled
 * through _SignalAddedToZone, and then Count, indexer and CollectionChanged notifications are
 * raised. Removal undoes both sides and signals _SignalRemovedFromZone with the index the zone had
 * in the item's list. Replacing an element by index is refused, and setting IsNotifying to false
 * silences every PropertyChanged and CollectionChanged event.
 */
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Windows.Collections.ObjectModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace DalroVio.Audio.Common.Zones
{
    /// <summary>
    /// A collection of zoneables attached to a zone.
    /// </summary>
    public class ZoneableCollection : IObservableList<IZoneable>, IObservableList
    {

        #region Members

        /// <summary>
        /// Represents the parent zone of the collection.
        /// </summary>
        private readonly IZone m_parent;

        /// <summary>
        /// The zoneable synchronized list.
        /// </summary>
        private readonly ThreadSafeList<IZoneable> m_zoneableList;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when a member of the list or list itself has been modified.
        /// <para>This event should be raised only by the list itself.</para>
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        #region ICollection members


        /// <summary>
        /// Object implementing the IList for usage in local scope.
        /// </summary>
        object ICollection.SyncRoot
        {
            // Both members defer to the inner list, so callers see its synchronization object and
            // flag, not anything of this wrapper.
            get { return ((ICollection)m_zoneableList).SyncRoot; }
        }

        /// <summary>
        /// Determines whether the ICollection is synchronized (thread safe).
        /// </summary>
        bool ICollection.IsSynchronized
        {
            get { return ((ICollection)m_zoneableList).IsSynchronized; }
        }

        /// <summary>
        /// Gets the number of elements contained in the ICollection.
        /// </summary>
        public int Count { get { return m_zoneableList.Count; } }

        /// <summary>
        /// Gets a value indicating whether the <see cref="ICollection{T}"/> is read-only.
        /// </summary>
        /// <returns>
        /// true if the <see cref="ICollection{T}"/> is read-only; otherwise, false.
        /// </returns>
        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Object implementing the IList for usage in local scope.
        /// </summary>
        bool IList.IsFixedSize
        {
            // Taken from the inner list, even though this wrapper refuses index replacement.
            get { return ((IList)m_zoneableList).IsFixedSize; }
        }

        #endregion

        #region INotifying Members

        /// <summary>
        /// Determines whether collection is notifying listeners about changes.
        /// </summary>
        /// <returns>True if notifying, otherwise false.</returns>
        [NonSerialized]
        private bool m_isNotifying = true;

        /// <summary>
        /// A value indicating if the collection notifies about changes via event
        /// </summary>
        public bool IsNotifying
        {
            // Read by OnPropertyChanged and OnCollectionChanged; while it is false, events are
            // dropped rather than queued, and Refresh can announce a Reset afterwards.
            get { return m_isNotifying; }
            set { m_isNotifying = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoneableCollection"/> class.
        /// </summary>
        public ZoneableCollection(IZone parent)
        {
            // Every add and remove passes m_parent to the items' Zones, so a null parent is
            // rejected up front.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            m_parent = parent;

            m_zoneableList = new ThreadSafeList<IZoneable>();
        }

        #endregion

        #region Indexers

        /// <summary>
        /// Gets the typed element at the specified index.
        /// </summary>
        public IZoneable this[int index]
        {
            get
            {
                return m_zoneableList[index];
            }
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        IZoneable IList<IZoneable>.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // Items enter only through Add, Insert or TryAdd and leave only through Remove,
                // RemoveAt or Clear, which keep the item's Zones in step; direct replacement
                // throws instead.
                throw new NotSupportedException("You cannot replace a groupable explicitly");
            }
        }

        /// <summary>
        /// Object implementing the IList for usage in local scope.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                throw new NotSupportedException("You cannot replace a groupable explicitly");
            }
        }

        #endregion

        #region Properties

        public IZone Parent
        {
            get { return m_parent; }
        }

        #endregion

        #region Events Raise

        /// <summary>
        /// Raises the <see cref="E:CollectionChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/>
        /// instance containing the event data.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Suppressed events are lost, not deferred.
            if (!IsNotifying)
            {
                return;
            }

            // The handler is copied to a local so that an unsubscription between the null check
            // and the call cannot leave a null to invoke.
            var handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCollectionCleared()
        {
            OnPropertyChanged(CollectionConstants.CountArgs);
            OnPropertyChanged(CollectionConstants.IndexerArgs);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected virtual void OnItemAdded(IZoneable zoneable)
        {
            OnPropertyChanged(CollectionConstants.CountArgs);
            OnPropertyChanged(CollectionConstants.IndexerArgs);

            // Raised without an index, unlike OnItemInserted, because Add appends.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, zoneable));
        }

        protected virtual void OnItemInserted(IZoneable zoneable, int index)
        {
            OnPropertyChanged(CollectionConstants.CountArgs);
            OnPropertyChanged(CollectionConstants.IndexerArgs);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, zoneable, index));
        }

        protected virtual void OnItemRemoved(IZoneable zoneable, int index)
        {
            OnPropertyChanged(CollectionConstants.CountArgs);
            OnPropertyChanged(CollectionConstants.IndexerArgs);
            // The index is the position the item held before it was removed.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, zoneable,
                                                             index));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!IsNotifying)
            {
                return;
            }

            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Same checks as Add, but it returns false instead of throwing when the item is null,
        /// either side refuses the assignment, the item is already in the list, or item.Zones._Add
        /// fails.
        /// </summary>
        public bool TryAdd(IZoneable item)
        {

            if (item != null)
            {
                //use upgradable since we have 2 level of checks


                using (var readToken = m_zoneableList.Lock.CreateUpgradeableReadToken())
                {
                    // The upgradeable read is held across both CanBeAssignedTo checks and then
                    // upgraded to the write lock for the change.
                    readToken.Acquire();

                    if (m_parent.CanBeAssignedTo(item))
                    {
                        if (item.CanBeAssignedTo(m_parent))
                        {
                            bool isAdded = false;
                            using (var writeToken = m_zoneableList.Lock.CreateWriteToken())
                            {
                                writeToken.Acquire();

                                // Unlike Add, the duplicate check runs before _Add, so an already
                                // attached item leaves its Zones untouched and yields false.
                                if (!m_zoneableList.Contains(item))
                                {
                                    if (item.Zones._Add(m_parent))
                                    {
                                        m_zoneableList.Add(item);
                                        isAdded = true;
                                    }
                                }
                            }
                            // Signalling and events run after the write token is released but
                            // while the upgradeable read is still held.
                            if (isAdded)
                            {
                                item.Zones._SignalAddedToZone(m_parent);
                                OnItemAdded(item);
                                return true;
                            }

                        }
                    }
                }
            }

            return false;
        }

        void ICollection.CopyTo(Array array, int index)
        {
           ((ICollection)m_zoneableList).CopyTo(array, index);
        }

        void IList.Remove(object value)
        {
            Remove((IZoneable)value);
        }

        int IList.Add(object value)
        {
            IZoneable zoneable = (IZoneable)value;
            // A non-null value of another type throws InvalidCastException here; null passes the
            // cast and Add then throws ArgumentNullException.
            Add(zoneable);
            // The index is looked up again after appending, which is normally Count - 1.
            return IndexOf(zoneable);
        }

        bool IList.Contains(object value)
        {
            return ((IList)m_zoneableList).Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return ((IList)m_zoneableList).IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (IZoneable)value);
        }

        public int IndexOf(IZoneable item)
        {
            return m_zoneableList.IndexOf(item);
        }

        /// <summary>
        /// Unlike Add, the assignment checks and item.Zones._Add run without the list lock; only
        /// the duplicate check and the insertion take the write lock.
        /// </summary>
        public void Insert(int index, IZoneable item)
        {
            if (item != null)
            {
                if (m_parent.CanBeAssignedTo(item))
                {
                    if (item.CanBeAssignedTo(m_parent))
                    {
                        bool isAdded = false;
                        if (item.Zones._Add(m_parent))
                        {
                            using (var writeToken = m_zoneableList.Lock.CreateWriteToken())
                            {
                                writeToken.Acquire();

                                if (m_zoneableList.Contains(item))
                                    throw new ArgumentException("Zoneable is already attached", "item");

                                m_zoneableList.Insert(index, item);
                                isAdded = true;
                            }
                        }
                        // If _Add returned false, the method returns quietly with no change and no
                        // events.
                        if (isAdded)
                        {
                            item.Zones._SignalAddedToZone(m_parent);
                            OnItemInserted(item, index);
                            return;
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("The specified zoneable cannot be added to the current zone");
                    }
                }
                else
                {
                    throw new InvalidOperationException("The specified zoneable cannot be added to the current zone");

                }
            }
            else
            {
                throw new ArgumentNullException("item");
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for null, InvalidOperationException when either side
        /// refuses the assignment, and ArgumentException for an item already in the list; if _Add
        /// returns false it returns quietly.
        /// </summary>
        public void Add(IZoneable item)
        {
            if (item != null)
            {
                using (var readToken = m_zoneableList.Lock.CreateUpgradeableReadToken())
                {
                    readToken.Acquire();

                    if (m_parent.CanBeAssignedTo(item))
                    {
                        if (item.CanBeAssignedTo(m_parent))
                        {
                            bool isAdded = false;
                            using (var writeToken = m_zoneableList.Lock.CreateWriteToken())
                            {
                                writeToken.Acquire();

                                if (item.Zones._Add(m_parent))
                                {
                                    if (m_zoneableList.Contains(item))
                                        throw new ArgumentException("Zoneable is already attached", "item");

                                    m_zoneableList.Add(item);
                                    isAdded = true;
                                }
                            }
                            if (isAdded)
                            {
                                item.Zones._SignalAddedToZone(m_parent);
                                OnItemAdded(item);
                                return;
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException("The specified zoneable cannot be added to the current zone");
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("The specified zoneable cannot be added to the current zone");

                    }
                }
            }
            else
            {
                throw new ArgumentNullException("item");
            }
        }

        public void RemoveAt(int index)
        {
            IZoneable zoneable;
            bool isRemoved;
            int oldIndex;

            using (var writeToken = m_zoneableList.Lock.CreateWriteToken())
            {
                writeToken.Acquire();

                // The item is read and removed under the same write token, so the index still
                // refers to it.
                zoneable = m_zoneableList[index];
                m_zoneableList.RemoveAt(index);
                // oldIndex is the position this zone held in the item's Zones, which is passed to
                // the removal signal.
                isRemoved = zoneable.Zones._Remove(m_parent,out oldIndex);
            }

            if (isRemoved)
            {
                zoneable.Zones._SignalRemovedFromZone(m_parent,oldIndex);
            }
            // Raised even when the item's Zones did not contain the parent, because the list entry
            // itself was removed.
            OnItemRemoved(zoneable, index);

        }

        /// <summary>
        /// Returns false with no events for null or for an item that is not in the list.
        /// </summary>
        public bool Remove(IZoneable item)
        {
            if (item == null)
            {
                return false;
            }

            int index;
            bool performRemove = false;
            bool doZoneRemove = false;
            int removedIndex = -1;

            using (var writeToken = m_zoneableList.Lock.CreateWriteToken())
            {
                writeToken.Acquire();

                // The index lookup and the removal share one write token, so the reported index
                // stays valid.
                if ((index = m_zoneableList.IndexOf(item)) >= 0)
                {
                    m_zoneableList.RemoveAt(index);
                    performRemove = true;
                    doZoneRemove = item.Zones._Remove(m_parent, out removedIndex);
                }
            }
            if (performRemove)
            {
                // The list removal is reported regardless, but the zone signal goes out only if
                // the item's Zones actually dropped the parent.
                if (doZoneRemove)
                {
                    item.Zones._SignalRemovedFromZone(m_parent, removedIndex);
                }
                OnItemRemoved(item, index);
            }

            return performRemove;

        }


        /// <summary>
        /// Clears item by item through Remove, so each item's Zones is updated and one Remove event
        /// is raised per item rather than a Reset. The snapshot lets Remove change the list during
        /// iteration; for [a, b, c], each removal happens at index 0.
        /// </summary>
        public void Clear()
        {
            foreach (var item in m_zoneableList.ToArray())
            {
                Remove(item);
            }
        }

        public bool Contains(IZoneable item)
        {
            return m_zoneableList.Contains(item);
        }

        public void CopyTo(IZoneable[] array, int arrayIndex)
        {
            m_zoneableList.CopyTo(array,arrayIndex);
        }

        public IEnumerator<IZoneable> GetEnumerator()
        {
            return new DispatchedDisposeEnumerator<IZoneable>(m_zoneableList);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Useful after a batch done with IsNotifying false, since it tells listeners to re-read
        /// the whole list.
        /// </summary>
        public virtual void Refresh()
        {
            OnPropertyChanged(CollectionConstants.CountArgs);
            OnPropertyChanged(CollectionConstants.IndexerArgs);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #endregion

    }
}
