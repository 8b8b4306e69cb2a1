/*
 * Mirrors a source collection into a read-only observable list whose changes are applied on the
 * WPF UI thread. The source's CollectionChanged handler turns each event into queued Add, Remove,
 * Move or Reset operations, writing them under the queue's write lock. Dequeue then drains the
 * queue and replays each operation through the protected Base helpers, which call the base class
 * inside Execute.OnUIThread. A Reset event discards the pending queue and replaces everything with
 * a snapshot of the source. All public mutators throw NotSupportedException, so only this replay
 * path changes the contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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

public class SyncronizedReadOnlyBindableCollection<T>
    : SimpleObservableCollection<T>,
      IBindableList<T> 
{
    /// <summary>
    /// Read in full whenever a snapshot is needed: at construction, on a Reset event, and by the
    /// parameterless Reset.
    /// </summary>
    private readonly IEnumerable<T> m_sourceList;
    /// <summary>
    /// Payload per kind: Add carries Tuple&lt;int, object&gt; (target index, item), Remove the item
    /// itself, Move Tuple&lt;int, int&gt; (old index, new index), and Reset a List&lt;T&gt;
    /// snapshot.
    /// </summary>
    private enum QueueableOperation
    {
        Add
      , Remove
      , Move
      , Reset
    }

    /// <summary>
    /// Each public constructor passes the same object both as the list to snapshot and as the
    /// source of change events.
    /// </summary>
    public SyncronizedReadOnlyBindableCollection(DalroVio.Collections.ObjectModel.IObservableCollection<T> sourceCollection)
        : this(sourceCollection, sourceCollection)
    {
    }

    public SyncronizedReadOnlyBindableCollection(IObservableEnumerable<T> sourceCollection)
        : this(sourceCollection,sourceCollection)
    {
    }

    public SyncronizedReadOnlyBindableCollection(IReadOnlyObservableCollection<T> sourceCollection)
        : this(sourceCollection, sourceCollection)
    {
    }

    public SyncronizedReadOnlyBindableCollection(IBindableCollection<T> sourceCollection)
        : this(sourceCollection,sourceCollection)
    {
        // Sources that are already bindable are rejected with ArgumentException.
        throw new ArgumentException("Non c'è bisogno di utilizzare SyncronizedReadOnlyBindableCollection con collections già bindable", nameof(sourceCollection));
    }

    public SyncronizedReadOnlyBindableCollection(BindableCollection<T> sourceCollection)
        : this(sourceCollection,sourceCollection)
    {
        throw new ArgumentException("Non c'è bisogno di utilizzare SyncronizedReadOnlyBindableCollection con collections già bindable", nameof(sourceCollection));
    }

    public SyncronizedReadOnlyBindableCollection(ObservableCollection<T> sourceCollection)
        : this(sourceCollection,sourceCollection)
    {
    }

    /// <summary>
    /// Shared context object handed to every deferred Dequeue scheduling call made by this
    /// instance.
    /// </summary>
    private readonly object m_recursiveInvokeContext = new();

    /// <summary>
    /// The initial Reset with a full snapshot is queued before subscribing, so the mirror starts
    /// with the source contents and any later event queues behind it. On the UI dispatcher thread
    /// the queue is drained at once; on any other thread Dequeue is scheduled through
    /// StartOnNextUiCycleRecursive.
    /// </summary>
    protected SyncronizedReadOnlyBindableCollection(IEnumerable<T> list, INotifyCollectionChanged collectionChanged)
    {
        m_sourceList = list;
        m_queuedOperations = new ThreadSafeQueue<KeyValuePair<QueueableOperation, object>>();
        m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Reset, m_sourceList.ToList()));
        collectionChanged.CollectionChanged += source_CollectionChanged;
        if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            Dequeue();
        else
            Task.Factory.StartOnNextUiCycleRecursive(Dequeue, 200, m_recursiveInvokeContext);

    }

    /// <summary>
    /// Runs on whichever thread raised the source event. Each case only enqueues; the visible
    /// change happens when Dequeue runs afterwards.
    /// </summary>
    private void source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        List<T> list;
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                if (e.NewItems != null)
                {
                    using (var lt = m_queuedOperations.Lock.CreateWriteToken())
                    {
                        lt.Acquire();
                        // Consecutive new items get consecutive target indexes: NewStartingIndex 3
                        // with two items gives inserts at 3 and 4. A negative starting index such
                        // as -1 is kept unchanged for every item, and Dequeue appends those items.
                        int addOffset = 0;
                        foreach (object newItem in e.NewItems)
                            m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Add, new Tuple<int, object>(e.NewStartingIndex < 0 ? e.NewStartingIndex : e.NewStartingIndex + addOffset++, newItem)));
                    }
                }
                break;
            case NotifyCollectionChangedAction.Remove:
                if (e.OldItems != null)
                {
                    using (var lt = m_queuedOperations.Lock.CreateWriteToken())
                    {
                        lt.Acquire();
                        // Removals are queued by item, not by index, and Dequeue removes them by
                        // value.
                        foreach (object oldItem in e.OldItems)
                            m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Remove, oldItem));
                    }
                }
                break;
            case NotifyCollectionChangedAction.Replace:
            {
                // Replace becomes a Remove for each old item followed by an Add for each new item
                // at its index, each group under its own lock scope.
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
                        int replaceOffset = 0;
                        foreach (object obj in e.NewItems)
                            m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Add, new Tuple<int, object>(e.NewStartingIndex < 0 ? e.NewStartingIndex : e.NewStartingIndex + replaceOffset++, obj)));
                        break;
                    }
                }

                break;
            }
            case NotifyCollectionChangedAction.Move:
                // Only the single index pair is recorded; Dequeue moves one element from
                // OldStartingIndex to NewStartingIndex.
                m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Move, new Tuple<int, int>(e.OldStartingIndex, e.NewStartingIndex)));
                break;
            case NotifyCollectionChangedAction.Reset:
                // The snapshot is taken under the lock. Queued operations are dropped because the
                // Reset replaces the whole contents.
                using (var lt = m_queuedOperations.Lock.CreateWriteToken())
                {
                    lt.Acquire();
                    list = m_sourceList.ToList();
                    m_queuedOperations.Clear();
                    m_queuedOperations.Enqueue(new KeyValuePair<QueueableOperation, object>(QueueableOperation.Reset, list));
                    break;
                }
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Same dispatch as the constructor: drain now when on the UI thread, otherwise schedule
        // the drain.
        if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            Dequeue();
        else
            Task.Factory.StartOnNextUiCycleRecursive(Dequeue, 200, m_recursiveInvokeContext);

    }
    /// <summary>
    /// Each Base helper runs the base-class mutator inside Execute.OnUIThread, bypassing this
    /// class's overrides that throw. Results come back through a captured variable, which relies on
    /// OnUIThread running the action before it returns.
    /// </summary>
    protected int BaseAdd(T item)
    {
        int res = -1;
        Execute.OnUIThread(() => { res = base.Add(item); });
        return res;
    }

    protected void BaseInsert(int index, T item)
    {
        Execute.OnUIThread(() => { base.Insert(index, item); });
    }

    protected void BaseAddRange(IEnumerable<T> items)
    {
        Execute.OnUIThread(() => { base.AddRange(items); });
    }

    protected void BaseClear()
    {
        Execute.OnUIThread(base.Clear);
    }

    protected void BaseMove(int oldIndex, int newIndex)
    {
        Execute.OnUIThread(() => { base.Move(oldIndex, newIndex); });
    }

    protected bool BaseRemove(T item)
    {
        bool res = false;
        Execute.OnUIThread(() => { res = base.Remove(item); });
        return res;
    }

    /// <summary>
    /// The count is tested without the lock and tested again after acquiring it, because another
    /// drain may have emptied the queue in between. The lock covers only the dequeue itself, so the
    /// source can keep enqueueing while an operation is being applied.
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
                    (int index, object sel) = (Tuple<int, object>)op.Value;
                    // With Count 5, index 5 inserts at the end, while 6 or -1 falls back to
                    // appending through BaseAdd.
                    if (index > Count || index < 0)
                    {
                        BaseAdd((T)sel);
                        continue;
                    }
                    BaseInsert(index, (T)sel);
                    continue;
                case QueueableOperation.Remove:
                    BaseRemove((T)op.Value);
                    continue;
                case QueueableOperation.Move:
                    (int oldIndex, int newIndex) = (Tuple<int, int>)op.Value;
                    BaseMove(oldIndex, newIndex);
                    break;
                case QueueableOperation.Reset:
                    Reset((List<T>)op.Value);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Rebuilds from a fresh snapshot of the source without going through the queue.
    /// </summary>
    protected void Reset()
    {
        var list = m_sourceList.ToList();
        Reset(list);
    }

    /// <summary>
    /// Clears and refills with notifications suspended via IsNotifying, then raises a single
    /// Refresh, so bindings see one refresh instead of a notification per item. An empty list
    /// leaves the collection empty.
    /// </summary>
    protected void Reset(List<T> items)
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

    /// <summary>
    /// Public mutators are sealed and throw; the contents change only through queued replays of
    /// source events.
    /// </summary>
    public sealed override int Add(T item) => throw new NotSupportedException();

    public sealed override void AddRange(IEnumerable<T> items) => throw new NotSupportedException();

    /// <summary>
    /// Reads go to the base list; writes through the indexer are refused.
    /// </summary>
    public sealed override T this[int index] { 
        get => base[index];
        set => throw new NotSupportedException();
    }

    public sealed override void Move(int oldIndex, int newIndex) => throw new NotSupportedException();

    public override int RemoveAll(Predicate<T> match) => throw new NotSupportedException();

    public sealed override void RemoveRange(IEnumerable<T> items) => throw new NotSupportedException();

    public sealed override void Sort() => throw new NotSupportedException();

    public sealed override void Sort(IComparer<T> comparer) => throw new NotSupportedException();

    public sealed override void Sort(int index, int count, IComparer<T> comparer) => throw new NotSupportedException();
    public sealed override void Clear() => throw new NotSupportedException();

    /// <summary>
    /// Enumeration goes through BindableEnumerator over the underlying Items.
    /// </summary>
    public override IEnumerator<T> GetEnumerator() => new BindableEnumerator<T>(Items);

    public sealed override void Insert(int index, T item) => throw new NotSupportedException();

    /// <summary>
    /// Marshalled to the UI thread so that a caller on any thread can raise it.
    /// </summary>
    public override void Refresh()
    {
        Execute.OnUIThread(() => { base.Refresh(); });
    }
    public sealed override bool Remove(T item) => throw new NotSupportedException();
    public sealed override void RemoveAt(int index) => throw new NotSupportedException();

    /// <summary>
    /// FIFO of pending operations. Its Lock groups a batch of enqueues against a concurrent dequeue
    /// or a Reset that clears the queue.
    /// </summary>
    private readonly ThreadSafeQueue<KeyValuePair<QueueableOperation, object>> m_queuedOperations;
}
