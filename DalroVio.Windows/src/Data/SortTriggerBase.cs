/*
 * Base for objects that watch a CollectionViewSource's Source and raise RefreshRequired when a
 * re-sort is needed. Construction subscribes weakly to the source's collection changes and calls
 * StartListenToItemEvents for each current item. Later additions and removals move those per-item
 * hooks through OnSourceCollectionChanged. Subclasses override the per-item hooks and call
 * NotifyRefreshRequired. Dispose(true) removes the subscriptions for whatever Source holds at that
 * time.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace DalroVio.Windows.Data
{
    public abstract class SortTriggerBase : ISortTrigger, IDisposable, System.Windows.IWeakEventListener
    {
        public event EventHandler<RefreshRequiredEventArgs>? RefreshRequired;

        public ISortDescription Description { get; private set; }

        protected CollectionViewSource CollectionViewSource { get; private set; }

        protected SortTriggerBase(ISortDescription description, CollectionViewSource collectionViewSource)
        {
            if (description == null)
            {
                throw new ArgumentNullException(nameof(description));
            }

            if (collectionViewSource == null)
            {
                throw new ArgumentNullException(nameof(collectionViewSource));
            }

            Description = description;
            CollectionViewSource = collectionViewSource;

            // This runs inside the base constructor, so overridden item hooks execute before a
            // derived constructor body has run.
            StartListenToSourceEvents(collectionViewSource.Source);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool System.Windows.IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            return ReceiveWeakEvent(managerType, sender, e);
        }

        protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                // Events from any collection other than the current Source are ignored and
                // reported as unhandled.
                if (sender == CollectionViewSource.Source)
                {
                    OnSourceCollectionChanged(sender, (NotifyCollectionChangedEventArgs)(object)e);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Old items are unhooked before new ones are hooked, so a replaced or moved item ends with
        /// one subscription.
        /// </summary>
        protected virtual void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                StopListenToItemsEvents(e.OldItems);
            }
            if (e.NewItems != null)
            {
                StartListenToItemsEvents(e.NewItems);
            }
        }

        private void StopListenToSourceEvents(object source)
        {
            if (source is INotifyCollectionChanged nccSource)
            {
                CollectionChangedEventManager.RemoveListener(nccSource, this);
            }

            // Items are unhooked only when Helper.GetEnumerable returns a sequence for the source.
            var ieSource = Helper.GetEnumerable(source);
            if (ieSource != null)
            {
                StopListenToItemsEvents(ieSource);
            }
        }

        private void StartListenToSourceEvents(object source)
        {
            if (source is INotifyCollectionChanged nccSource)
            {
                CollectionChangedEventManager.AddListener(nccSource, this);
            }

            var ieSource = Helper.GetEnumerable(source);
            if (ieSource != null)
            {
                StartListenToItemsEvents(ieSource);
            }
        }

        private void StopListenToItemsEvents(IEnumerable items)
        {
            foreach (var item in items)
            {
                StopListenToItemEvents(item);
            }
        }

        private void StartListenToItemsEvents(IEnumerable items)
        {
            foreach (var item in items)
            {
                StartListenToItemEvents(item);
            }
        }

        protected virtual void StopListenToItemEvents(object item)
        {
        }

        protected virtual void StartListenToItemEvents(object item)
        {
        }

        protected void NotifyRefreshRequired(params object[] items)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call can't leave a null delegate.
            var handler = RefreshRequired;
            if (handler != null)
            {
                handler(this, new RefreshRequiredEventArgs(items));
            }
        }

        /// <summary>
        /// Only an explicit Dispose removes the listeners; the finalizer path, with disposing
        /// false, leaves them in place.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopListenToSourceEvents(CollectionViewSource.Source);
            }
        }

        ~SortTriggerBase()
        {
            Dispose(false);
        }
    }
}
