/*
 * Keeps an ordered list of SubView objects inside a Freezable so the list can be held in a
 * dependency property and take part in WPF change tracking. The real storage is a
 * FreezableCollection<SubView> kept in a private read-only dependency property, and every list and
 * collection member, generic or not, forwards to it. The constructor subscribes to that inner
 * collection's CollectionChanged and PropertyChanged. Both handlers call OnChanged and raise the
 * event again with this wrapper as sender, so listeners such as View attach to the wrapper and not
 * to the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace DalroVio.MVVM.Windows
{
    public class SubViewCollection : Freezable, IList, ICollection, IEnumerable, IList<SubView>, ICollection<SubView>, IEnumerable<SubView>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The inner collection is stored as a dependency property value, not a plain field, so it
        /// goes through the Freezable's dependency-property handling. The key stays private, so
        /// only this class can replace it.
        /// </summary>
        private static readonly DependencyPropertyKey CollectionPropertyKey = DependencyProperty.RegisterReadOnly("Collection", typeof(FreezableCollection<SubView>), typeof(SubViewCollection), new FrameworkPropertyMetadata((object)null));

        private static readonly DependencyProperty CollectionProperty = SubViewCollection.CollectionPropertyKey.DependencyProperty;

        private FreezableCollection<SubView> Collection
        {
            get
            {
                return (FreezableCollection<SubView>)GetValue(SubViewCollection.CollectionProperty);
            }
            set
            {
                SetValue(SubViewCollection.CollectionPropertyKey, value);
            }
        }

        object IList.this[int index]
        {
            get
            {
                return ((IList)Collection)[index];
            }
            set
            {
                ((IList)Collection)[index] = value;
            }
        }

        bool IList.IsReadOnly
        {
            get
            {
                return ((IList)Collection).IsReadOnly;
            }
        }

        bool IList.IsFixedSize
        {
            get
            {
                return ((IList)Collection).IsFixedSize;
            }
        }

        public SubView this[int index]
        {
            get
            {
                return Collection[index];
            }
            set
            {
                Collection[index] = value;
            }
        }

        public int Count
        {
            get
            {
                return Collection.Count;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return ((IList)Collection).SyncRoot;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return ((IList)Collection).IsSynchronized;
            }
        }

        bool ICollection<SubView>.IsReadOnly
        {
            get
            {
                return ((IList<SubView>)Collection).IsReadOnly;
            }
        }

        /// <summary>
        /// The inner collection is created and hooked here, before any item can be added, so every
        /// change is reported. CreateInstanceCore also relies on this constructor to give each new
        /// instance its own empty inner list.
        /// </summary>
        public SubViewCollection()
        {
            Collection = new FreezableCollection<SubView>();
            (Collection as INotifyCollectionChanged).CollectionChanged += OnCollectionChanged;
            ((INotifyPropertyChanged)Collection).PropertyChanged += OnPropertyChanged;
        }

        void IList.Remove(object value)
        {
            ((IList)Collection).Remove(value);
        }

        public void RemoveAt(int index)
        {
            Collection.RemoveAt(index);
        }

        int IList.Add(object value)
        {
            return ((IList)Collection).Add(value);
        }

        bool IList.Contains(object value)
        {
            return ((IList)Collection).Contains(value);
        }

        /// <summary>
        /// Items are removed one at a time from the end instead of clearing the inner list in one
        /// call. A single Clear would report a Reset without OldItems. Removing each item
        /// separately reports it in OldItems, which View's collection handler needs in order to
        /// un-inject that sub-view and detach from it.
        /// </summary>
        public void Clear()
        {
            for (int i = Collection.Count - 1; i >= 0; i--)
            {
                Collection.RemoveAt(i);
            }
        }

        int IList.IndexOf(object value)
        {
            return ((IList)Collection).IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            ((IList)Collection).Insert(index, value);
        }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)Collection).CopyTo(array, index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int IndexOf(SubView item)
        {
            return Collection.IndexOf(item);
        }

        public void Insert(int index, SubView item)
        {
            Collection.Insert(index, item);
        }

        public void Add(SubView item)
        {
            Collection.Add(item);
        }

        public bool Contains(SubView item)
        {
            return Collection.Contains(item);
        }

        public void CopyTo(SubView[] array, int arrayIndex)
        {
            Collection.CopyTo(array, arrayIndex);
        }

        public bool Remove(SubView item)
        {
            return Collection.Remove(item);
        }

        public IEnumerator<SubView> GetEnumerator()
        {
            return Collection.GetEnumerator();
        }

        /// <summary>
        /// Only a null or empty name, Count and Item[] are passed on; these are the names used for
        /// count and indexer changes. OnChanged runs first, so Freezable change notification
        /// happens even when nobody subscribes to PropertyChanged.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName.Equals("Count") || e.PropertyName.Equals("Item[]"))
            {
                OnChanged();
                PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                propertyChanged?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Every inner change marks this Freezable as changed, whatever its action. The arguments
        /// are passed on as they are, and only the sender is replaced.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnChanged();
            NotifyCollectionChangedEventHandler collectionChanged = CollectionChanged;
            collectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Freezable uses this when cloning. The new instance starts with its own empty inner
        /// collection from the constructor.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new SubViewCollection();
        }
    }
}
