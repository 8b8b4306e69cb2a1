namespace DalroVio.Audio.Common.Zones
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using Collections;
    using Collections.ObjectModel;
    using Collections.Threading;
    using DalroVio.Extensions;
    using DalroVio.Interfaces;
    using Windows.Collections.ObjectModel;

    /// <summary>
    /// Zone collection class
    /// </summary>
    public class ZoneCollection : IObservableList<IZone>, INotifyPropertyChangedEx, INotifyPausable, INotifyCollectionChangedEx, IObservableList
    {
        #region " Members "
        /// <summary>
        /// Zone list
        /// </summary>
        private readonly ThreadSafeList<IZone> m_zoneList;

        /// <summary>
        /// The maximum zones allowed in this collection, or NULL if unlimited
        /// </summary>
        private readonly Int32? m_maxZones;

        /// <summary>
        /// The parent for this collection
        /// </summary>
        private readonly IZoneable m_parent;

        /// <summary>
        /// When false, PropertyChanged and CollectionChanged are dropped, not queued, while the
        /// list itself keeps changing. Listeners that missed changes need Refresh once this is
        /// turned back on.
        /// </summary>
        [NonSerialized]
        private bool m_isNotifying = true;
        #endregion

        #region " Events "

        /// <summary>
        /// Occurs when this collection changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when a collection changes
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        #region " Properties "

        /// <summary>
        /// Wrapped structure for thread safety
        /// </summary>
        Object ICollection.SyncRoot => ((ICollection)m_zoneList).SyncRoot;

        /// <summary>
        /// Indicates if this collection is synchronized or not
        /// </summary>
        Boolean ICollection.IsSynchronized => ((ICollection)m_zoneList).IsSynchronized;

        /// <summary>
        /// The number of elements contained in this collection available to the current thread
        /// </summary>
        public Int32 Count => m_zoneList.Count;

        /// <summary>
        /// Indicates if this collection is ready only or not
        /// </summary>
        Boolean ICollection<IZone>.IsReadOnly => true;

        /// <summary>
        /// Indicates if this list has a constant size
        /// </summary>
        Boolean IList.IsFixedSize => ((IList)m_zoneList).IsFixedSize;

        /// <summary>
        /// Indicates if this list is read only
        /// </summary>
        Boolean IList.IsReadOnly => ((ICollection<IZone>)this).IsReadOnly;

        /// <summary>
        /// Represents true, of notifications are enabled; otherwise, false.
        /// </summary>
        public Boolean IsNotifying
        {
            get
            {
                return m_isNotifying;
            }
            set
            {
                // Changing this raises no event of its own. Setting it back to true does not
                // replay any change made while it was false.
                m_isNotifying = value;
            }
        }

        /// <summary>
        /// Gets the first zone having the lower index.
        /// </summary>
        public IZone First
        {
            get
            {
                // The Count check and the read of element 0 share one read lock. Otherwise another
                // thread could remove the only zone between them and make the indexer throw. An
                // empty collection yields null.
                using (var readToken = m_zoneList.Lock.CreateReadToken())
                {
                    readToken.Acquire();
                    return m_zoneList.Count > 0
                        ? m_zoneList[index: 0]
                        : default(IZone);
                }
            }
        }

        /// <summary>
        /// Indexer method
        /// </summary>
        /// <param name="index">
        /// The requested index
        /// </param>
        /// <returns>
        /// The element at the specified index
        /// </returns>
        public IZone this[Int32 index] => m_zoneList[index];

        /// <summary>
        /// Gets the parent of this collection
        /// </summary>
        public IZoneable Parent => m_parent;

        /// <summary>
        /// Gets the maximum number of zones allowed in this collection, or NULL if unlimited
        /// </summary>
        public Int32? MaxZones => m_maxZones;

        /// <summary>
        /// Indexer method
        /// </summary>
        /// <param name="index">
        /// The requested index
        /// </param>
        /// <returns>
        /// The element at the specified index
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// The SET operation is not supported by this class for this method
        /// </exception>
        Object IList.this[Int32 index]
        {
            get { return this[index]; }
            set
            {
                // Zones enter and leave only through the internal _Add and _Remove, so any set
                // through a list interface is refused.
                throw new NotSupportedException(message: "Cannot set a zone explicitly");
            }
        }

        /// <summary>
        /// Indexer method
        /// </summary>
        /// <param name="index">
        /// The requested index
        /// </param>
        /// <returns>
        /// The element at the specified index
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// The SET operation is not supported by this class for this method
        /// </exception>
        IZone IList<IZone>.this[Int32 index]
        {
            get { return this[index]; }
            set
            {
                throw new NotSupportedException(message: "Cannot set a zone explicitly");
            }
        }
        #endregion

        #region " Constructor "
        /// <summary>
        /// Initializes a new instance of the <see cref="ZoneCollection" /> class.
        /// </summary>
        /// <param name="parent">The parent for this collection</param>
        /// <param name="maxZones">Optional number of maximum zones allowed in this collection</param>
        /// <exception cref="ArgumentNullException">
        /// The argument {parent} cannot be null
        /// </exception>
        public ZoneCollection(IZoneable parent, Int32? maxZones = null)
        {
            // A parent is mandatory because Parent is exposed as this collection's owner and is
            // never reassigned.
            if (parent == null)
            {
                throw new ArgumentNullException(paramName: nameof(parent));
            }

            m_parent = parent;
            m_zoneList = new ThreadSafeList<IZone>();
            // Null means no limit. Zero means every _Add returns false.
            m_maxZones = maxZones;
        }
        #endregion

        #region " Private methods "

        /// <summary>
        /// Attempts to add a zone to this collection, returning a value indicating whether this was successful or not
        /// </summary>
        /// <param name="zone">
        /// The zone to attempt to add
        /// </param>
        /// <returns>
        /// Returns TRUE if the item was added; otherwise, FALSE
        /// </returns>
        internal bool _Add(IZone zone)
        {
            // The capacity test and the append share one write lock, so two concurrent adds cannot
            // both pass the check. With MaxZones 4 and 3 zones held, the first add succeeds (3 <
            // 4) and the second returns false. No duplicate check is made, and no event is raised
            // here. The caller must follow a true result with _SignalAddedToZone.
            using (var writeToken = m_zoneList.Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                if (!m_maxZones.HasValue || m_zoneList.Count < m_maxZones.Value)
                {
                    m_zoneList.Add(zone);
                    return true;
                }
            }

            // Reached only when MaxZones is set and already met. The list is unchanged and nothing
            // is signalled.
            return false;
        }

        /// <summary>
        /// Attempts to remove a zone from this collection, returning a value indicating whether this was successful or not
        /// </summary>
        /// <param name="item">
        /// The zone to attempt to remove
        /// </param>
        /// <param name="index">
        /// Returns the original index of the removed element, or -1 if the element was not removed
        /// </param>
        /// <returns>
        /// Returns TRUE if the item was removed; otherwise, FALSE
        /// </returns>
        internal bool _Remove(IZone item, out int index)
        {
            // IndexOf and RemoveAt share one write lock, so the index found is still the one
            // removed. On a miss, index stays -1 and false is returned. Only the first occurrence
            // is removed. No event is raised here; the caller passes index on to
            // _SignalRemovedFromZone.
            using (var writeToken = m_zoneList.Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                index = m_zoneList.IndexOf(item);
                if (index >= 0)
                {
                    m_zoneList.RemoveAt(index);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Signals to this class that the specified zone was successfully added by explicit request
        /// </summary>
        /// <param name="zone">
        /// The zone that was successfully added to this collection
        /// </param>
        internal void _SignalAddedToZone(IZone zone)
        {
            // Called separately from _Add, after its write lock has been released. Handlers
            // therefore run without that lock held and can read the collection, for example First.
            OnItemAdded(zone: zone);
        }

        /// <summary>
        /// Signals to this class that the specified zone was successfully removed by explicit request
        /// </summary>
        /// <param name="zone">
        /// The zone that was successfully removed from this collection
        /// </param>
        /// <param name="index">
        /// The index at which the specified zone was removed
        /// </param>
        internal void _SignalRemovedFromZone(IZone zone, int index)
        {
            // Pass the index returned by _Remove. The Remove notification carries it, and
            // listeners use it to locate the item they must drop.
            OnItemRemoved(zone: zone, index: index);
        }
        #endregion

        #region " Protected methods "

        /// <summary>
        /// Raises this object's CollectionChanged event.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Suppressed notifications are discarded, not stored for later.
            if (!IsNotifying)
            {
                return;
            }

            // The handler list is copied to a local first, so an unsubscribe on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var @event = CollectionChanged;
            @event?.Invoke(sender: this, e: e);
        }

        /// <summary>
        /// Raised when an item is added to the zone collection
        /// </summary>
        /// <param name="zone">The zone that was added to the collection</param>
        protected virtual void OnItemAdded(IZone zone)
        {
            // Count, the indexer and First are announced before CollectionChanged. First is raised
            // on every add, although appending only changes it when the list was empty.
            OnPropertyChanged(e: CollectionConstants.CountArgs);
            OnPropertyChanged(e: CollectionConstants.IndexerArgs);
            OnPropertyChanged(propertyName: nameof(First));
            OnCollectionChanged(e: new NotifyCollectionChangedEventArgs(action: NotifyCollectionChangedAction.Add, changedItem: zone));
        }

        /// <summary>
        /// Raised when an item is removed from the zone collection
        /// </summary>
        /// <param name="zone">The zone that was removed from the collection</param>
        /// <param name="index">The index at which the zone was removed</param>
        protected virtual void OnItemRemoved(IZone zone, int index)
        {
            // First is raised on every removal, although it only changes when the element at index
            // 0 is removed.
            OnPropertyChanged(e: CollectionConstants.CountArgs);
            OnPropertyChanged(e: CollectionConstants.IndexerArgs);
            OnPropertyChanged(propertyName: nameof(First));
            OnCollectionChanged(e: new NotifyCollectionChangedEventArgs(action: NotifyCollectionChangedAction.Remove, changedItem: zone, index: index));
        }

        /// <summary>
        /// Raises this object's PropertyChanged event for the specified property.
        /// </summary>
        /// <param name="propertyName">
        /// A <see cref="String" /> containing the name of the property being changed.
        /// </param>
        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(e: new PropertyChangedEventArgs(propertyName: propertyName));
        }
        /// <summary>
        /// Raises this object's PropertyChanged event for the specified property.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.
        /// </param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!IsNotifying)
            {
                return;
            }

            var @event = PropertyChanged;
            @event?.Invoke(sender: this, e: e);
        }

        #endregion

        #region " Public methods "

        /// <summary>
        /// Copies the elements of this collection to an array, starting at a particular index.
        /// </summary>
        /// <param name="array">
        /// The one-dimensional array that is the destination of the elements copied from this collection.
        /// The array must have zero-based indexing.
        /// </param>
        /// <param name="index">
        /// The zero-based index in array at which copying begins.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The argument {array} cannot be null
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The argument {index} is out of range
        /// </exception>
        void ICollection.CopyTo(Array array, Int32 index)
        {
            ((ICollection)m_zoneList).CopyTo(array: array, index: index);
        }

        /// <summary>
        /// Removes an element from the ThreadSafeList at the specified index.
        /// The element cannot be removed explicitly
        /// </summary>
        /// <param name="index">The index.</param>
        /// <exception cref="NotSupportedException">
        /// The element cannot be removed explicitly
        /// </exception>
        void IList.RemoveAt(Int32 index)
        {
            // Removal by index is refused. Zones leave only through the internal _Remove, which is
            // paired with a notification.
            throw new NotSupportedException(message: "Cannot remove a zone explicitly");
        }

        /// <summary>
        /// Removes an element from the collection.
        /// The element cannot be removed explicitly
        /// </summary>
        /// <param name="value">
        /// The element to be removed.
        /// </param>
        /// <exception cref="NotSupportedException">
        /// The element cannot be removed explicitly
        /// </exception>
        void IList.Remove(Object value)
        {
            throw new NotSupportedException(message: "Cannot remove a zone explicitly");
        }

        /// <summary>
        /// Adds an element to the collection.
        /// The element cannot be added explicitly
        /// </summary>
        /// <param name="value">
        /// The element to be added.
        /// </param>
        /// <returns>
        /// The zero-based index of the item in the collection.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// The element cannot be added explicitly
        /// </exception>
        Int32 IList.Add(Object value)
        {
            // The IList add path is refused, matching IsReadOnly returning true for both list
            // interfaces.
            throw new NotSupportedException(message: "Cannot add a zone explicitly");
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        /// <param name="value">The element to locate in the collection.</param>
        /// <returns>
        /// true if the element is found in the collection;
        /// otherwise, false.
        /// </returns>
        Boolean IList.Contains(Object value)
        {
            return ((IList)m_zoneList).Contains(value: value);
        }


        /// <summary>
        /// Method that always throws a NotSupportedException
        /// </summary>
        /// <exception cref="NotSupportedException">
        /// The elements cannot be cleared explicitly from this collection
        /// </exception>
        void IList.Clear()
        {
            // Clearing is refused. A bulk clear would bypass the per-item Remove notifications
            // that _SignalRemovedFromZone provides.
            throw new NotSupportedException(message: "Cannot clear the zone collection explicitly");
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="value">The element to locate in the collection.</param>
        /// <returns>The index of value if found in the list; otherwise, -1.</returns>
        Int32 IList.IndexOf(Object value)
        {
            return ((IList)m_zoneList).IndexOf(value: value);
        }

        /// <summary>
        /// Method that always throws a NotSupportedException
        /// </summary>
        /// <param name="index">Index where to insert</param>
        /// <param name="value">Value to insert</param>
        /// <exception cref="NotSupportedException">
        /// The element cannot be added explicitly
        /// </exception>
        void IList.Insert(Int32 index, Object value)
        {
            throw new NotSupportedException(message: "Cannot add a zone explicitly");
        }

        /// <summary>
        /// Determines the index of a specific item in this collection
        /// </summary>
        /// <param name="item">The object to locate in the collection</param>
        /// <returns>The index of item in the collection</returns>
        public int IndexOf(IZone item)
        {
            return m_zoneList.IndexOf(item);
        }

        /// <summary>
        /// Determines whether this collection contains the specified item.
        /// </summary>
        /// <param name="item">The zone to locate in this collection.</param>
        /// <returns>
        /// true if zone is found in this collection; otherwise, false.
        /// </returns>
        public bool Contains(IZone item)
        {
            return m_zoneList.Contains(item);
        }

        /// <summary>
        /// Method that behaves same as System.Collections.Generic.ICollection.CopyTo&lt;T&gt;()
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(IZone[] array, int arrayIndex)
        {
            m_zoneList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator&lt;T&gt; that can be used to iterate through the collection.</returns>
        public IEnumerator<IZone> GetEnumerator()
        {
            // Enumeration goes through DispatchedDisposeEnumerator over the inner list rather than
            // the list's own enumerator.
            return new DispatchedDisposeEnumerator<IZone>(m_zoneList);
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Method that always throws a NotSupportedException
        /// </summary>
        /// <param name="index">Index where to insert</param>
        /// <param name="item">Item to insert</param>
        /// <exception cref="NotSupportedException">
        /// The element cannot be added explicitly
        /// </exception>
        void IList<IZone>.Insert(Int32 index, IZone item)
        {
            throw new NotSupportedException(message: "Cannot add a zone explicitly");
        }

        /// <summary>
        /// Method that always throws a NotSupportedException
        /// </summary>
        /// <param name="index">The index at which to remove</param>
        /// <exception cref="NotSupportedException">
        /// The element cannot be removed explicitly
        /// </exception>
        void IList<IZone>.RemoveAt(Int32 index)
        {
            throw new NotSupportedException(message: "Cannot remove a zone explicitly");
        }

        /// <summary>
        /// Method that always throws a NotSupportedException
        /// </summary>
        /// <param name="item">The item to add</param>
        /// <exception cref="NotSupportedException">
        /// The element cannot be added explicitly
        /// </exception>
        void ICollection<IZone>.Add(IZone item)
        {
            // Even through the generic interface, zones cannot be added from outside; only _Add
            // can append.
            throw new NotSupportedException(message: "Cannot add a zone explicitly");
        }

        /// <summary>
        /// Method that always throws a NotSupportedException
        /// </summary>
        /// <param name="item">
        /// The zone to attempt to remove
        /// </param>
        /// <returns>
        /// Returns TRUE if the item was removed; otherwise, FALSE
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// The element cannot be removed explicitly
        /// </exception>
        bool ICollection<IZone>.Remove(IZone item)
        {
            throw new NotSupportedException(message: "Cannot remove a zone explicitly");
        }

        /// <summary>
        /// Method that always throws a NotSupportedException
        /// </summary>
        /// <exception cref="NotSupportedException">
        /// Cannot clear the zone collection explicitly
        /// </exception>
        void ICollection<IZone>.Clear()
        {
            throw new NotSupportedException(message: "Cannot clear the zone collection explicitly");
        }

        /// <summary>
        /// Notifies all handlers that this object's data has been refreshed
        /// </summary>
        public virtual void Refresh()
        {
            // Re-announces everything and sends Reset, so bound views rebuild from the current
            // contents. This suits use after notifications were switched back on. It does nothing
            // while IsNotifying is false.
            OnPropertyChanged(e: CollectionConstants.CountArgs);
            OnPropertyChanged(e: CollectionConstants.IndexerArgs);
            OnPropertyChanged(propertyName: nameof(First));
            OnCollectionChanged(e: new NotifyCollectionChangedEventArgs(action: NotifyCollectionChangedAction.Reset));
        }
        #endregion
    }
}
