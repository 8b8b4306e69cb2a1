/*
 * Mirrors a source observable dictionary into a read-only dictionary whose changes are applied on
 * the WPF UI thread. The source's CollectionChanged handler queues Add and Remove operations that
 * carry key/value pairs, and turns Move and Reset events into a single Reset holding a snapshot of
 * the source. Dequeue drains the queue and replays each operation through BaseAdd, BaseRemove and
 * Reset, which call the base class inside Execute.OnUIThread. Public mutators throw
 * NotSupportedException, and the key and value views are built as bindable collections over this
 * instance.
 */
using System;  
using System.Collections.Generic;  
using System.Collections.Specialized;  
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;  
using DalroVio.Collections.ObjectModel;  
using DalroVio.Collections.Threading;  
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.MVVM.Windows.Collections;

public class SyncronizedReadOnlyBindableDictionary<TK, TV>
    : ObservableDictionary<TK, TV>,
      IBindableDictionary<TK, TV>
{
    /// <summary>
    /// Payloads: Add carries a boxed key/value pair, Remove a pair of which only the key is used,
    /// and Reset a List snapshot of the source.
    /// </summary>
    private enum QueueableOperation
    {
        Add
      , Remove
      , Reset
    }

    /// <summary>
    /// The same object serves as both the snapshot source and the change-event source.
    /// </summary>
    public SyncronizedReadOnlyBindableDictionary(IObservableDictionary<TK, TV> dictionary)
        : this(dictionary, dictionary)
    {
    }

    public SyncronizedReadOnlyBindableDictionary(IReadOnlyObservableDictionary<TK, TV> dictionary)
        : this(dictionary,dictionary)
    {
    }

    /// <summary>
    /// Shared context object passed to each deferred Dequeue scheduling call.
    /// </summary>
    private readonly object m_recursiveInvokeContext = new();
    
    /// <summary>
    /// No initial snapshot is queued and no drain is started, so the mirror holds nothing until the
    /// source raises its first change or Reset() is called.
    /// </summary>
    private SyncronizedReadOnlyBindableDictionary(IEnumerable<KeyValuePair<TK,TV>> enumerable, INotifyCollectionChanged collectionChanged)
    {
        m_sourceDict = enumerable;
        m_queuedOperations = new ThreadSafeQueue<KeyValuePair<QueueableOperation, object>>();
        collectionChanged.CollectionChanged += source_CollectionChanged;
    }

    /// <summary>
    /// Runs on the thread that raised the source event. It only enqueues, then either drains at
    /// once on the UI thread or schedules Dequeue.
    /// </summary>
    private void source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        List<KeyValuePair<TK, TV>> list;
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                if (e.NewItems != null)
                {
                    using (var lt = m_queuedOperations.Lock.CreateWriteToken())
                    {
                        lt.Acquire();
                        // Items are stored as object and unboxed to KeyValuePair<TK, TV> in
                        // Dequeue, so a source that reports another item type makes that cast
                        // throw.
                        foreach (object newItem in e.NewItems)
                            m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Add, newItem));
                    }
                }
                break;
            case NotifyCollectionChangedAction.Remove:
                if (e.OldItems != null)
                {
                    using (var lt = m_queuedOperations.Lock.CreateWriteToken())
                    {
                        lt.Acquire();
                        foreach (object oldItem in e.OldItems)
                            m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Remove, oldItem));
                    }
                }
                break;
            case NotifyCollectionChangedAction.Replace:
            {
                // Removes for the old pairs are queued before Adds for the new pairs, so the old
                // entry is gone by the time its replacement is added.
                if (e.OldItems != null)
                {
                    using var lt = m_queuedOperations.Lock.CreateWriteToken();
                    lt.Acquire();
                    foreach (object oldItem in e.OldItems)
                        m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Remove, oldItem));
                }

                if (e.NewItems != null)
                {
                    using (var lt = m_queuedOperations.Lock.CreateWriteToken())
                    {
                        lt.Acquire();
                        foreach (object obj in e.NewItems)
                            m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Add, obj));
                    }
                }

                break;
            }
            // Move carries no key-level change here, so it is handled like Reset: pending
            // operations are discarded and replaced by one snapshot of the source taken under the
            // lock.
            case NotifyCollectionChangedAction.Move:
            case NotifyCollectionChangedAction.Reset:
                using (var lt = m_queuedOperations.Lock.CreateWriteToken())
                {
                    lt.Acquire();
                    list = m_sourceDict.ToList();
                    m_queuedOperations.Clear();
                    m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Reset, list));
                    break;
                }
            default:
                throw new ArgumentOutOfRangeException();
        }
        if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            Dequeue();
        else
            Task.Factory.StartOnNextUiCycleRecursive(Dequeue, 200, m_recursiveInvokeContext);
        
    }

    protected void BaseAddRange(IEnumerable<KeyValuePair<TK, TV>> items)
    {
        Execute.OnUIThread(() => { base.AddRange(items); });
    }

    protected void BaseClear()
    {
        Execute.OnUIThread(base.Clear);
    }

    protected bool BaseRemove(TK key)
    {
        bool res = false;
        Execute.OnUIThread(() => { res = base.Remove(key); });
        return res;
    }

    /// <summary>
    /// Same drain as the list: an unlocked count test, then a recheck and dequeue under the lock,
    /// then the operation is applied outside the lock so the source can keep enqueueing.
    /// </summary>
    protected void Dequeue()
    {
        while (m_queuedOperations.Count > 0)
        {
            KeyValuePair<QueueableOperation, object> op;
            using (var lt = m_queuedOperations.Lock.CreateWriteToken())
            {
                lt.Acquire();
                if (m_queuedOperations.Count == 0)
                    break;
                op = m_queuedOperations.Dequeue();
            }
            switch (op.Key)
            {
                case QueueableOperation.Add:
                    KeyValuePair<TK, TV> add = (KeyValuePair<TK,TV>)op.Value;
                    BaseAdd(add.Key,add.Value);
                    break;
                case QueueableOperation.Remove:
                    KeyValuePair<TK, TV> rem = (KeyValuePair<TK, TV>)op.Value;
                    // Removal is by key only; the queued value is ignored.
                    BaseRemove(rem.Key);
                    break;
                case QueueableOperation.Reset:
                    Reset((List<KeyValuePair<TK, TV>>)op.Value);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// The Keys and Values views reuse nested bindable collection types of
    /// ReadOnlyBindableDictionary, bound to this instance.
    /// </summary>
    protected override SimpleDictionary<TK, TV>.BaseSimpleCollection<TK> InitKeysCollection()
        => new ReadOnlyBindableDictionary<TK,TV>.BindableKeyCollection(this,this);

    protected override SimpleDictionary<TK, TV>.BaseSimpleCollection<TV> InitValuesCollection()
        => new ReadOnlyBindableDictionary<TK, TV>.BindableValueCollection(this,this);

    protected void Reset()
    {
        Reset( m_sourceDict.ToList() );
    }

    /// <summary>
    /// Clears and refills with IsNotifying off, then raises one Refresh instead of a notification
    /// per entry. An empty snapshot leaves the dictionary empty.
    /// </summary>
    protected void Reset(List<KeyValuePair<TK,TV>> items)
    {
        Execute.OnUIThread(() =>
        {
            base.IsNotifying = false;
            BaseClear();
            if (items.Count > 0)
                BaseAddRange(items);
            base.IsNotifying = true;
            Refresh();
        });
    }

    public override bool IsReadOnly => true;

    /// <summary>
    /// Public mutators and the indexer setter throw; entries arrive only through the queue.
    /// </summary>
    public override void AddRange(IEnumerable<KeyValuePair<TK, TV>> items) => throw new NotSupportedException();
    /// <summary>
    /// Unlike the other Base helpers this one is public. It runs base.Add on the UI thread and so
    /// bypasses the Add override that throws.
    /// </summary>
    public void BaseAdd(TK key, TV value)
    {
        Execute.OnUIThread(() =>
        {
            base.Add(key,value);
        });
    }
    public override TV this[TK key] { 
        get => base[key];
        set => throw new NotSupportedException();
    }

    public override void RemoveRange(IEnumerable<KeyValuePair<TK, TV>> items) => throw new NotSupportedException();
    public override void Add(TK key, TV value) => throw new NotSupportedException();

    public override void Refresh()
    {
        Execute.OnUIThread(() => { base.Refresh(); });
    }
    public override void Clear() => throw new NotSupportedException();
    public override bool Remove(TK key) => throw new NotSupportedException();

    public override IEnumerator<KeyValuePair<TK, TV>> GetEnumerator() => new BindableEnumerator<KeyValuePair<TK, TV>>(Items);
    /// <summary>
    /// Pending operations in arrival order; its Lock guards batches of enqueues against a
    /// concurrent dequeue or a Reset that clears the queue.
    /// </summary>
    private readonly ThreadSafeQueue<KeyValuePair<QueueableOperation, object>> m_queuedOperations;
    private readonly IEnumerable<KeyValuePair<TK,TV>> m_sourceDict;
}
