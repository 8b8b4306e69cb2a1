/*
 * Watches the source collection behind a CollectionViewSource on behalf of a filter and lets
 * subclasses hook each item in it. The constructor registers with CollectionChangedEventManager
 * and calls StartListenToItemEvents for every item already present. Later collection changes
 * arrive through ReceiveWeakEvent and OnSourceCollectionChanged, which unhook removed items and
 * hook added ones. Subclasses override the two per-item hooks and call NotifyRefreshRequired,
 * which raises RefreshRequired. Dispose(true) reverses the subscription and the per-item hooks for
 * whatever collection is Source at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    public abstract class FilterTriggerBase : IFilterTrigger, IDisposable, System.Windows.IWeakEventListener
    {
        #region Public Events

        public event EventHandler<RefreshRequiredEventArgs> RefreshRequired;

        #endregion Public Events

        #region Public Properties

        public IFilterDescription Description { get; private set; }
        protected CollectionViewSource CollectionViewSource { get; private set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Both arguments are required. Hooking happens inside this constructor, so derived
        /// overrides of StartListenToItemEvents run before the derived constructor body; only
        /// derived field initializers have run by then.
        /// </summary>
        protected FilterTriggerBase(IFilterDescription description, CollectionViewSource collectionViewSource)
        {
            if (description == null)
            {
                throw new ArgumentNullException("description");
            }
            if (collectionViewSource == null)
            {
                throw new ArgumentNullException("collectionViewSource");
            }
            Description = description;
            CollectionViewSource = collectionViewSource;
            StartListenToSourceEvents(collectionViewSource.Source);
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Handles only collection-change events from the current Source; an event from any other
        /// collection, such as one that was Source earlier, returns false.
        /// </summary>
        protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager) && sender == CollectionViewSource.Source)
            {
                OnSourceCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A Replace or Move carries both lists, so old items are unhooked before new ones are
        /// hooked; a Reset carries neither list and changes no hooks.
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
            INotifyCollectionChanged notifyCollectionChanged = source as INotifyCollectionChanged;
            if (notifyCollectionChanged != null)
            {
                CollectionChangedEventManager.RemoveListener(notifyCollectionChanged, this);
            }

            IEnumerable sourceEnumerable = Helper.GetEnumerable(source);
            if (sourceEnumerable != null)
            {
                StopListenToItemsEvents(sourceEnumerable);
            }
        }

        private void StartListenToSourceEvents(object source)
        {
            INotifyCollectionChanged notifyCollectionChanged = source as INotifyCollectionChanged;
            if (notifyCollectionChanged != null)
            {
                CollectionChangedEventManager.AddListener(notifyCollectionChanged, this);
            }

            // Helper.GetEnumerable also accepts an IListSource, so its items get per-item hooks
            // even though the source itself is not subscribed for collection changes.
            IEnumerable sourceEnumerable = Helper.GetEnumerable(source);
            if (sourceEnumerable != null)
            {
                StartListenToItemsEvents(sourceEnumerable);
            }
        }

        private void StopListenToItemsEvents(IEnumerable items)
        {
            foreach (object item in items)
            {
                StopListenToItemEvents(item);
            }
        }

        private void StartListenToItemsEvents(IEnumerable items)
        {
            foreach (object item in items)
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

        #endregion Protected Methods

        #region Protected Methods

        /// <summary>
        /// Wraps the given items in RefreshRequiredEventArgs; when there are no subscribers,
        /// nothing is created.
        /// </summary>
        protected void NotifyRefreshRequired(params object[] items)
        {
            EventHandler<RefreshRequiredEventArgs> handler = RefreshRequired;
            if (handler != null)
            {
                handler(this, new RefreshRequiredEventArgs(items));
            }
        }

        #endregion Protected Methods

        #region IDisposable Members

        /// <summary>
        /// Explicit implementation, so it is reached through IDisposable; GC.SuppressFinalize keeps
        /// the finalizer from running afterwards.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool System.Windows.IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e) { return ReceiveWeakEvent(managerType, sender, e); }

        /// <summary>
        /// When called from the finalizer, disposing is false and nothing is unhooked, following
        /// the pattern of not touching other managed objects during finalization.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopListenToSourceEvents(CollectionViewSource.Source);
            }
        }

        ~FilterTriggerBase()
        {
            Dispose(false);
        }

        #endregion IDisposable Members
    }
}
