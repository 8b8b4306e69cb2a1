/*
 * Keeps a read-only observable list of wrappers in step with a source collection, building each
 * wrapper with a wrap function or asking a wrapper provider for it. Source change events, provider
 * events and source switches never edit Items directly: they enqueue Add, Remove or Reset
 * operations on a locked queue, and Dequeue drains it, at once on the dispatcher thread and
 * otherwise on a later UI cycle. A dictionary from source item to wrapper serves removal lookups
 * and duplicate checks. Wrappers built by the wrap function are disposed when dropped; provider
 * wrappers are not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.MVVM.Windows.Collections.Advanced
{
    public class WrappedBindableCollection<TSource, TWrapper> : SimpleReadOnlyObservableCollection<TWrapper>, IReadOnlyBindableList<TWrapper>
    {
        /// <summary>
        /// Kind of a queued operation; Add and Remove carry one source item as the value, Reset
        /// carries a List&lt;TSource&gt; snapshot that Dequeue casts back.
        /// </summary>
        private enum queueableOperation
        {
            Add,
            Remove,
            Reset
        }

        /// <summary>
        /// Delay argument passed to StartOnNextUiCycleRecursive whenever Dequeue is scheduled from
        /// off the dispatcher thread.
        /// </summary>
        private const int DEQUEUE_DELAY = 10;
        /// <summary>
        /// Source item to its wrapper; remove looks wrappers up here, and with a wrap function it
        /// stops a second wrapper being built for an item already present.
        /// </summary>
        private readonly Dictionary<TSource, TWrapper> m_dictionary;
        /// <summary>
        /// Pending operations. Batches are enqueued and single items dequeued while holding the
        /// queue's write lock, so a drain never sees half of a multi-item event or of a Reset's
        /// clear-and-snapshot.
        /// </summary>
        private readonly ThreadSafeQueue<KeyValuePair<queueableOperation, object>> m_queuedOperations;
        private readonly Func<TSource, TWrapper> m_wrapperFunction;
        /// <summary>
        /// Only one of these two is set: the provider when one is given, otherwise the wrap
        /// function.
        /// </summary>
        private readonly IWrapperProvider<TSource, TWrapper> m_wrapperProvider;
        /// <summary>
        /// Current source; null when none is attached, in which case provider events are ignored.
        /// </summary>
        private IReadOnlyObservableCollection<TSource> m_source;

        public WrappedBindableCollection(IReadOnlyObservableCollection<TSource> source, Func<TSource, TWrapper> wrap)
            : this(source, null, wrap)
        {
        }

        public WrappedBindableCollection(IReadOnlyObservableCollection<TSource> source,
            IWrapperProvider<TSource, TWrapper> provider) : this(source, provider, null)
        {
        }

        /// <summary>
        /// Shared context object passed with every scheduled Dequeue call.
        /// </summary>
        private readonly object m_recursiveInvokeContext = new object();
        /// <summary>
        /// Needs a provider or a wrap function; with both null it throws ArgumentNullException for
        /// wrap. The queue and dictionary are created before SwitchSource because it locks the
        /// queue and its Reset may run at once and fill the dictionary.
        /// </summary>
        protected WrappedBindableCollection(IReadOnlyObservableCollection<TSource> source, IWrapperProvider<TSource, TWrapper> provider, Func<TSource, TWrapper> wrap) : base(new ObservableCollection<TWrapper>())
        {
            m_queuedOperations = new ThreadSafeQueue<KeyValuePair<queueableOperation, object>>();
            m_dictionary = new Dictionary<TSource, TWrapper>();

            // A given provider wins: wrap is then ignored, and the collection listens to the
            // provider's added and removed events.
            if (provider != null)
            {
                m_wrapperProvider = provider;
                provider.WrapperAdded += Provider_WrapperAdded;
                provider.WrapperRemoved += Provider_WrapperRemoved;
            }
            else if (wrap != null)
            {
                m_wrapperFunction = wrap;
            }
            else
            {
                throw new ArgumentNullException("wrap");
            }

            SwitchSource(source);
        }

        /// <summary>
        /// Items not in the current source are ignored; others are queued as Add, and add then asks
        /// the provider again through TryGetWrapper instead of using e.Value.
        /// </summary>
        private void Provider_WrapperAdded(object sender, KeyValuePair<TSource, TWrapper> e)
        {
            if (m_source?.Contains(e.Key) != true)
            {
                return;
            }

            m_queuedOperations.Enqueue(
                new KeyValuePair<queueableOperation, object>(queueableOperation.Add, e.Key));

            // On the dispatcher thread drain at once; with no Application or from another thread,
            // schedule Dequeue for a later UI cycle.
            if (Application.Current?.Dispatcher.CheckAccess() == true)
            {
                Dequeue();
            }
            else
            {
                Task.Factory.StartOnNextUiCycleRecursive(Dequeue, delay: DEQUEUE_DELAY, m_recursiveInvokeContext);
            }
        }

        /// <summary>
        /// Same as Provider_WrapperAdded but queues a Remove, which drops the item's wrapper if the
        /// dictionary holds one.
        /// </summary>
        private void Provider_WrapperRemoved(object sender, KeyValuePair<TSource, TWrapper> e)
        {
            if (m_source?.Contains(e.Key) != true)
            {
                return;
            }

            m_queuedOperations.Enqueue(new KeyValuePair<queueableOperation, object>(queueableOperation.Remove,
                e.Key));

            if (Application.Current?.Dispatcher.CheckAccess() == true)
            {
                Dequeue();
            }
            else
            {
                Task.Factory.StartOnNextUiCycleRecursive(Dequeue, delay: DEQUEUE_DELAY, m_recursiveInvokeContext);
            }
        }

        /// <summary>
        /// Turns each source change into queued operations, then drains or schedules the queue as
        /// the provider handlers do.
        /// </summary>
        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        using (var token = m_queuedOperations.Lock.CreateWriteToken())
                        {
                            token.Acquire();
                            foreach (object item in e.NewItems)
                            {
                                m_queuedOperations.Enqueue(new KeyValuePair<queueableOperation, object>(
                                    queueableOperation.Add, item));
                            }
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        using (var token = m_queuedOperations.Lock.CreateWriteToken())
                        {
                            token.Acquire();
                            foreach (object item in e.OldItems)
                            {
                                m_queuedOperations.Enqueue(new KeyValuePair<queueableOperation, object>(
                                    queueableOperation.Remove, item));
                            }
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    // A Replace becomes Remove for every old item followed by Add for every new
                    // one, so old wrappers leave before new items are wrapped.
                    if (e.OldItems != null || e.NewItems != null)
                    {
                        if (e.OldItems != null)
                        {
                            using (var token = m_queuedOperations.Lock.CreateWriteToken())
                            {
                                token.Acquire();
                                foreach (object item in e.OldItems)
                                {
                                    m_queuedOperations.Enqueue(new KeyValuePair<queueableOperation, object>(
                                        queueableOperation.Remove, item));
                                }
                            }
                        }

                        if (e.NewItems != null)
                        {
                            using (var token = m_queuedOperations.Lock.CreateWriteToken())
                            {
                                token.Acquire();
                                foreach (object item in e.NewItems)
                                {
                                    m_queuedOperations.Enqueue(new KeyValuePair<queueableOperation, object>(
                                        queueableOperation.Add, item));
                                }
                            }
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Move:
                    // Move is rejected with NotSupportedException.
                    throw new NotSupportedException("Move is not supported by this collection");
                case NotifyCollectionChangedAction.Reset:
                    // Reset drops every pending operation and queues one Reset holding a snapshot
                    // of the source taken now; with no source the snapshot is empty.
                    using (var token = m_queuedOperations.Lock.CreateWriteToken())
                    {
                        token.Acquire();
                        var list = m_source?.ToList() ?? new List<TSource>();
                        m_queuedOperations.Clear();
                        m_queuedOperations.Enqueue(new KeyValuePair<queueableOperation, object>(
                            queueableOperation.Reset, list));
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (Application.Current?.Dispatcher.CheckAccess() == true)
            {
                Dequeue();
            }
            else
            {
                Task.Factory.StartOnNextUiCycleRecursive(Dequeue, delay: DEQUEUE_DELAY, m_recursiveInvokeContext);
            }
        }

        /// <summary>
        /// With a provider, items it has no wrapper for are skipped. With a wrap function, items
        /// already in the dictionary are skipped so the function is not called twice for one item.
        /// </summary>
        private void add(TSource item)
        {
            TWrapper toAdd;

            if (m_wrapperProvider != null)
            {
                if (!m_wrapperProvider.TryGetWrapper(item, out toAdd))
                {
                    return;
                }
            }
            else if (m_wrapperFunction != null)
            {
                if (m_dictionary.ContainsKey(item))
                {
                    return;
                }

                toAdd = m_wrapperFunction(item);
            }
            else
            {
                return;
            }

            m_dictionary.AddIfNotExist(item, toAdd);
            Items.AddIfNotExist(toAdd);
        }

        /// <summary>
        /// Items with no dictionary entry are ignored. The wrapper leaves both the dictionary and
        /// Items, and is disposed only when it came from the wrap function and implements
        /// IDisposable.
        /// </summary>
        private void @remove(TSource item)
        {
            if (m_dictionary.TryGetValue(item, out TWrapper wrapper))
            {
                m_dictionary.Remove(item);
                Items.Remove(wrapper);

                if (m_wrapperFunction != null)
                {
                    (wrapper as IDisposable)?.Dispose();
                }
            }
        }

        /// <summary>
        /// Rebuilds from a snapshot: notifications go off, wrap-function wrappers that implement
        /// IDisposable are disposed, both stores are cleared and each item is added again, then
        /// notifications return and Refresh runs once. A null or empty list leaves the collection
        /// empty.
        /// </summary>
        private void reset(IList<TSource> newItems)
        {
            IsNotifying = false;

            if (m_wrapperFunction != null)
            {
                foreach (IDisposable wrapper in Items.OfType<IDisposable>())
                {
                    wrapper.Dispose();
                }
            }

            m_dictionary.Clear();
            Items.Clear();

            if (newItems != null)
            {
                if (newItems.Count > 0)
                {
                    foreach (var item in newItems)
                    {
                        add(item);
                    }
                }
            }

            IsNotifying = true;
            Refresh();
        }

        /// <summary>
        /// The count is checked again under the write lock because another drain may have emptied
        /// the queue; each operation runs after the lock is released, so wrapping and list updates
        /// happen outside it.
        /// </summary>
        protected void Dequeue()
        {
            while (m_queuedOperations.Count > 0)
            {
                KeyValuePair<queueableOperation, object> pair;

                using (var token = m_queuedOperations.Lock.CreateWriteToken())
                {
                    token.Acquire();
                    if (m_queuedOperations.Count == 0)
                    {
                        break;
                    }

                    pair = m_queuedOperations.Dequeue();
                }

                switch (pair.Key)
                {
                    case queueableOperation.Add:
                        add((TSource) pair.Value);
                        break;
                    case queueableOperation.Remove:
                        remove((TSource) pair.Value);
                        break;
                    case queueableOperation.Reset:
                        // Reset values are always List<TSource> snapshots, built in SwitchSource
                        // or the Reset case.
                        reset((List<TSource>) pair.Value);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Detaches from the current source and the provider so their events no longer reach this
        /// collection, then lets the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_source != null)
            {
                m_source.CollectionChanged -= Source_CollectionChanged;
            }

            if (m_wrapperProvider != null)
            {
                m_wrapperProvider.WrapperAdded -= Provider_WrapperAdded;
                m_wrapperProvider.WrapperRemoved -= Provider_WrapperRemoved;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Under the write lock, leaves the old source and listens to the new one. If either was
        /// non-null, pending operations are discarded and one Reset with a snapshot of the new
        /// source is queued, so switching to null empties the collection while null to null does
        /// nothing.
        /// </summary>
        public void SwitchSource(IReadOnlyObservableCollection<TSource> newSource)
        {
            using (var token = m_queuedOperations.Lock.CreateWriteToken())
            {
                token.Acquire();
                bool resetFlag = false;
                if (m_source != null)
                {
                    m_source.CollectionChanged -= Source_CollectionChanged;
                    resetFlag = true;
                }

                m_source = newSource;

                if (newSource != null)
                {
                    newSource.CollectionChanged += Source_CollectionChanged;
                    resetFlag = true;
                }

                if (!resetFlag)
                {
                    return;
                }

                var tempList = m_source?.ToList() ?? new List<TSource>();
                m_queuedOperations.Clear();
                m_queuedOperations.Enqueue(new KeyValuePair<queueableOperation, object>(queueableOperation.Reset,
                    tempList));
            }

            // Reached only when a Reset was queued; the drain follows the same dispatcher rule as
            // the event handlers.
            if (Application.Current?.Dispatcher.CheckAccess() == true)
            {
                Dequeue();
            }
            else
            {
                Task.Factory.StartOnNextUiCycleRecursive(Dequeue, delay: DEQUEUE_DELAY, m_recursiveInvokeContext);
            }
        }
    }
}
