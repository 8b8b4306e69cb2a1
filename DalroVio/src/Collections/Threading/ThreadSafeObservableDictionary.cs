using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Collections.Threading
{
    /// <summary>
    /// Thread-safe dictionary that announces its changes: each change runs under the write lock and
    /// its notices (Count, indexer and a collection notice) are raised after the lock is released.
    /// Added and removed entries are reported as <see cref="KeyValuePair{TKey, TValue}" /> items.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Count = {Count}")]
    public class ThreadSafeObservableDictionary<TKey, TValue> : ThreadSafeDictionary<TKey, TValue>, IObservableDictionary<TKey, TValue>, IDisposable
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
        /// While false, changes apply but no notice is raised; call <see cref="Refresh" /> after
        /// turning it back on.
        /// </summary>
        public bool IsNotifying
        {
            get => m_isNotifying;
            set => m_isNotifying = value;
        }

        public ThreadSafeObservableDictionary()
        { }

        public ThreadSafeObservableDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        { }

        public ThreadSafeObservableDictionary(ReaderWriterLockSlim readWriteLock)
            : base(readWriteLock)
        { }

        /// <summary>
        /// The values of this dictionary; the view reports every change of the dictionary as a Reset.
        /// </summary>
        public new IThreadSafeReadOnlyObservableCollection<TValue> Values => (IThreadSafeReadOnlyObservableCollection<TValue>)base.Values;

        protected override BaseSimpleCollection<TValue> InitValuesCollection() => new ObservableValueCollection(this);

        public override void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public override void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            var added = items.ToList();
            base.AddRange(added);
            onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added));
        }

        public override TValue this[TKey key]
        {
            get => base[key];
            set
            {
                bool replaced;
                TValue oldValue;

                using (var token = Lock.CreateWriteToken())
                {
                    token.Acquire();
                    replaced = base.TryGetValue(key, out oldValue);
                    base[key] = value;
                }

                var newItem = new KeyValuePair<TKey, TValue>(key, value);

                onCollectionChanged(replaced
                    ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, new KeyValuePair<TKey, TValue>(key, oldValue))
                    : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem));
            }
        }

        public override bool Remove(TKey key)
        {
            bool removed;
            TValue value;

            using (var token = Lock.CreateWriteToken())
            {
                token.Acquire();
                removed = base.TryGetValue(key, out value) && base.Remove(key);
            }

            if (removed)
            {
                onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, value)));
            }

            return removed;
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

        /// <summary>
        /// Raises Count, indexer and Reset notices even when nothing changed.
        /// </summary>
        public virtual void Refresh() => onCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e) => CollectionChanged?.Invoke(this, e);

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) => PropertyChanged?.Invoke(this, e);

        private void onCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!IsNotifying)
            {
                return;
            }

            OnPropertyChanged(CollectionConstants.CountArgs);
            OnPropertyChanged(CollectionConstants.IndexerArgs);
            OnCollectionChanged(e);
        }

        /// <summary>
        /// Detaches every listener.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("Count = {Count}")]
        public sealed class ObservableValueCollection : BaseThreadSafeCollection<TValue>, IThreadSafeReadOnlyObservableCollection<TValue>
        {
            private readonly ThreadSafeObservableDictionary<TKey, TValue> m_owner;

            [field: NonSerialized]
            public event NotifyCollectionChangedEventHandler CollectionChanged;

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            public ObservableValueCollection(ThreadSafeObservableDictionary<TKey, TValue> dictionary)
                : base(dictionary)
            {
                m_owner = dictionary;
                dictionary.CollectionChanged += owner_CollectionChanged;
                dictionary.PropertyChanged += owner_PropertyChanged;
            }

            /// <summary>
            /// Shared with the owning dictionary.
            /// </summary>
            public bool IsNotifying
            {
                get => m_owner.IsNotifying;
                set => m_owner.IsNotifying = value;
            }

            public void Refresh() => m_owner.Refresh();

            protected override ICollection<TValue> GetCollection() => m_owner.Items.Values;

            private void owner_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
                => CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            private void owner_PropertyChanged(object sender, PropertyChangedEventArgs e) => PropertyChanged?.Invoke(this, e);
        }

        public void Dispose()
        {
            CollectionChanged = null;
            PropertyChanged = null;
            GC.SuppressFinalize(this);
        }
    }
}
