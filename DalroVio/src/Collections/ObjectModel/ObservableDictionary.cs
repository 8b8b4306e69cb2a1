using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace DalroVio.Collections.ObjectModel
{
    /// <summary>
    /// A dictionary that tells its changes: added, removed and replaced items are reported as
    /// <see cref="KeyValuePair{TKey, TValue}" /> items, range operations and clearing as a Reset.
    /// Its <see cref="Keys" /> and <see cref="Values" /> views report every change as a Reset.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Count = {Count}")]
    public class ObservableDictionary<TKey, TValue> : SimpleDictionary<TKey, TValue>, IObservableDictionary<TKey, TValue>
    {
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [NonSerialized]
        private bool m_isNotifying = true;

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserializedRestoreNotifying(System.Runtime.Serialization.StreamingContext context)
        {
            m_isNotifying = true;
        }

        /// <summary>
        /// While false, changes are made without notifications; call <see cref="Refresh" />
        /// afterwards to resync listeners.
        /// </summary>
        public bool IsNotifying
        {
            get => m_isNotifying;
            set => m_isNotifying = value;
        }

        public ObservableDictionary()
        { }

        public ObservableDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        { }

        public new IReadOnlyObservableCollection<TKey> Keys => (IReadOnlyObservableCollection<TKey>)base.Keys;

        public new IReadOnlyObservableCollection<TValue> Values => (IReadOnlyObservableCollection<TValue>)base.Values;

        protected override BaseSimpleCollection<TKey> InitKeysCollection()
            => new ReadOnlyObservableDictionary<TKey, TValue>.ObservableKeyCollection(this, this);

        protected override BaseSimpleCollection<TValue> InitValuesCollection()
            => new ReadOnlyObservableDictionary<TKey, TValue>.ObservableValueCollection(this, this);

        public override void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public override void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            base.AddRange(items);
            onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public override TValue this[TKey key]
        {
            get => base[key];
            set
            {
                bool replaced = base.TryGetValue(key, out var oldValue);
                base[key] = value;

                var newItem = new KeyValuePair<TKey, TValue>(key, value);

                onCollectionChanged(replaced
                    ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, new KeyValuePair<TKey, TValue>(key, oldValue))
                    : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem));
            }
        }

        public override bool Remove(TKey key)
        {
            if (!base.TryGetValue(key, out var value) || !base.Remove(key))
                return false;

            onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, value)));
            return true;
        }

        public override void RemoveRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            base.RemoveRange(items);
            onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public override void Clear()
        {
            base.Clear();
            onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public virtual void Refresh() => onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e) => CollectionChanged?.Invoke(this, e);

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) => PropertyChanged?.Invoke(this, e);

        private void onCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!IsNotifying)
                return;

            OnPropertyChanged(CollectionConstants.CountArgs);
            OnPropertyChanged(CollectionConstants.IndexerArgs);
            OnCollectionChanged(e);
        }
    }
}
