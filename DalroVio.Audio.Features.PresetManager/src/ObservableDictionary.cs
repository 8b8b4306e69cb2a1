using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;

namespace DalroVio.Audio.Features.PresetManager
{
    /// <summary>
    /// A dictionary that raises events around Add and Remove. These methods hide the base ones with
    /// new, so calls made through a Dictionary or IDictionary reference raise no events. Indexer
    /// writes and Clear raise none either.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        #region Event declarations
        /// <summary>
        /// When several handlers subscribe to a delegate with an out parameter, the caller sees
        /// only the last handler's cancel value.
        /// </summary>
        public delegate void ElementAddingEventHandler(ObservableDictionary<TKey, TValue>.AddEventArgs pAddEventArgs, out Boolean cancel);
        public delegate void ElementAddedEventHandler(ObservableDictionary<TKey, TValue>.AddEventArgs pAddEventArgs);
        public delegate void ElementRemovedEventHandler(TValue element);
        public delegate void ElementRemovingEventHandler(TValue element, out Boolean cancel);
        #endregion

        #region Event Properties

        private NotifyCollectionChangedEventHandler _CollectionChanged;
        /// <summary>
        /// Event that is triggered when the collection is modified.
        /// </summary>
        public virtual event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _CollectionChanged += value; }
            remove { _CollectionChanged -= value; }
        }

        public class AddEventArgs : EventArgs
        {
            private TKey _key;
            private TValue _value;

            public AddEventArgs(TKey key, TValue value)
            {
                _key = key;
                _value = value;
            }

            public TKey Key
            {
                get { return _key; }
            }

            public TValue Value
            {
                get { return _value; }
            }
        }

        private ElementAddingEventHandler _OnElementAdding;
        /// <summary>
        /// Eventqueue that is triggered before an element is added.
        /// </summary>
        public event ElementAddingEventHandler OnElementAdding
        {
            add { _OnElementAdding += value; }
            remove { _OnElementAdding -= value; }
        }

        private ElementAddedEventHandler _OnElementAdded;
        /// <summary>
        /// Event that is triggered after an element has been added.
        /// </summary>
        public event ElementAddedEventHandler OnElementAdded
        {
            add { _OnElementAdded += value; }
            remove { _OnElementAdded -= value; }
        }

        private ElementRemovingEventHandler _OnElementRemoving;
        /// <summary>
        /// Event that is triggered before an element is removed.
        /// </summary>
        public event ElementRemovingEventHandler OnElementRemoving
        {
            add { _OnElementRemoving += value; }
            remove { _OnElementRemoving -= value; }
        }

        private ElementRemovedEventHandler _OnElementRemoved;
        /// <summary>
        /// Event that is triggered after an element has been removed.
        /// </summary>
        public event ElementRemovedEventHandler OnElementRemoved
        {
            add { _OnElementRemoved += value; }
            remove { _OnElementRemoved -= value; }
        }

        #endregion

        #region Method Overloads
        /// <summary>
        /// Adds an element to the dictionary.
        /// </summary>
        /// <param name="key">Key of the element</param>
        /// <param name="value">Value of the element</param>
        public new void Add(TKey key, TValue value) //hiden
        {
            // OnElementAdding fires even when the key is already present. Such a duplicate is then
            // silently skipped instead of throwing as Dictionary.Add would. The added events fire
            // only after the element is stored.
            Boolean cancel = false;

            //OnElementAdding event
            if (_OnElementAdding != null) _OnElementAdding(new AddEventArgs(key, value), out cancel);
            //if not cancel, adds the item
            if (!cancel && !base.ContainsKey(key))
            {
                base.Add(key, value);
                //element added
                if (_OnElementAdded != null) _OnElementAdded(new AddEventArgs(key, value));

                // The change notice carries only the value, not the key.
                if (_CollectionChanged != null)
                    _CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value));
            }
        }

        /// <summary>
        /// Removes the value from the dictionary.
        /// </summary>
        /// <param name="key">Key related to the object being removed.</param>
        public new bool Remove(TKey key) //hiden
        {
            // Returns true only when the element was actually removed. A cancelled removal returns
            // false.
            Boolean cancel = false;
            bool retValue = false;

            // An absent key returns false before any event fires.
            TValue element;
            if (!base.TryGetValue(key, out element)) return false;

            //OnElementRemove event
            if (_OnElementRemoving != null) _OnElementRemoving(element, out cancel);
            //if not cancel, remove item
            if (!cancel)
            {
                // OnElementRemoved fires only when the base removal succeeded.
                retValue = base.Remove(key);
                // OnElementRemoved event
                if (retValue && _OnElementRemoved != null) _OnElementRemoved(element);
                if (_CollectionChanged != null)
                    _CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, element));
            }

            return retValue;
        }
        #endregion
    }
}
