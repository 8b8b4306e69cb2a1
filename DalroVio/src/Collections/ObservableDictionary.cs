using System.Collections.Generic;
using System.Collections.Specialized;

namespace DalroVio.Collections
{
    /// <summary>
    /// This dictionary class supports to decide whether an element will be removed for adding or not, and whether an element will be really removed or not.
    /// </summary>
    /// <typeparam name="TKey">the types of the keys in the dictionary</typeparam>
    /// <typeparam name="TValue">the types of the values in the dictionary</typeparam>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        private NotifyCollectionChangedEventHandler collectionChangedEvents;

        public delegate void ElementAddingEventHandler(ObservableDictionary<TKey, TValue>.AddEventArgs pAddEventArgs, out bool cancel);
        public delegate void ElementAddedEventHandler(ObservableDictionary<TKey, TValue>.AddEventArgs pAddEventArgs);
        public delegate void ElementRemovingEventHandler(TValue element, out bool cancel);
        public delegate void ElementRemovedEventHandler(TValue element);

        public class AddEventArgs : System.EventArgs
        {
            public AddEventArgs(TKey key, TValue value)
            {
                Key = key;
                Value = value;
            }

            public TKey Key { get; private set; }
            public TValue Value { get; private set; }


        }

        /// <summary> Indicates that this type is a dynamic data collection,
        /// which provides notifications when items get added, removed, or when the entire list is refreshed. </summary>
        public virtual event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { collectionChangedEvents += value; }
            remove { collectionChangedEvents -= value; }
        }

        /// <summary>Occurs when a new item is about to be added.</summary>
        public event ElementAddingEventHandler OnElementAdding;

        /// <summary>Occurs when an item is about to be removed.</summary>
        public event ElementRemovingEventHandler OnElementRemoving;

        /// <summary>Occurs when a new item was successfully added.</summary>
        public event ElementAddedEventHandler OnElementAdded;

        /// <summary>Occurs when an item was completely successfully removed (it already was removed from the list).</summary>
        public event ElementRemovedEventHandler OnElementRemoved;

        /// <summary>Adds the element to the collection, if not present. (pKey, pValue) Pair.</summary>
        public new void Add(TKey key, TValue value)
        {
            // Hides rather than overrides Dictionary.Add, so calls made through a Dictionary or
            // IDictionary reference skip the veto, the duplicate check and every event.
            bool cancel = false;
            // The veto runs before the duplicate check, so handlers also see keys already present.
            // With several handlers, the last handler's cancel value decides.
            OnElementAdding?.Invoke(new AddEventArgs(key, value), out cancel);

            if (cancel)
            {
                return;
            }
            // A duplicate key returns silently and raises no event, where base.Add would throw
            // ArgumentException.
            if (this.ContainsKey(key))
            {
                return;
            }

            base.Add(key, value);

            OnElementAdded?.Invoke(new AddEventArgs(key, value));
            OnCollectionChanged(NotifyCollectionChangedAction.Add, value);
        }

        ///<summary>Removes an element from the collection.</summary>
        public new bool Remove(TKey key)
        {
            bool cancel = false;
            // An absent key returns false here, before any handler runs.
            TValue value;
            if (!this.TryGetValue(key, out value))
            {
                return false;
            }

            OnElementRemoving?.Invoke(value, out cancel);

            if (cancel)
            {
                return false;
            }

            bool retVal = base.Remove(key);

            if (retVal)
            {
                OnElementRemoved?.Invoke(value);
            }

            OnCollectionChanged(NotifyCollectionChangedAction.Remove, value);

            return retVal;
        }

        ///<summary>Clears the collection.</summary>
        public new void Clear()
        {
            // Raises only Reset, with no per-element veto or removed events.
            base.Clear();
            OnCollectionChanged(NotifyCollectionChangedAction.Reset);
        }

        /// <summary>Raises this object's CollectionChanged event.</summary>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, TValue value)
        {
            // Delegates are immutable, so this copy keeps the handler list fixed for this call
            // even if a handler unsubscribes.
            var handler = collectionChangedEvents;
            // Subscribers receive only the value, never the key.
            handler?.Invoke(this, new NotifyCollectionChangedEventArgs(action, value));
        }

        /// <summary>Raises this object's CollectionChanged event.</summary>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, IList<TValue> values)
        {
            var handler = collectionChangedEvents;
            // The cast selects the single-item constructor, so the whole list arrives as one
            // changed item.
            handler?.Invoke(this, new NotifyCollectionChangedEventArgs(action, (object)values));
        }

        /// <summary>Raises this object's CollectionChanged event.</summary>
        private void OnCollectionChanged(NotifyCollectionChangedAction action)
        {
            var handler = collectionChangedEvents;
            // The action-only constructor accepts Reset only and throws for any other action.
            handler?.Invoke(this, new NotifyCollectionChangedEventArgs(action));
        }
    }
}
