/*
 * Adds change notification to SimpleCollection through its Before and After hooks. Each Before
 * hook rejects the edit while a notification is being dispatched. Each After hook describes the
 * change in a NotifyCollectionChangedEventArgs and hands it to RiseCollectionChanged.
 * RiseCollectionChanged sets a processing flag, raises PropertyChanged for Count and the indexer
 * as requested, then raises CollectionChanged, and clears the flag afterwards. Setting IsNotifying
 * to false suppresses every event.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using DalroVio.Extensions;

namespace DalroVio.Collections.ObjectModel;

[Serializable]
[DebuggerDisplay("Count = {Count}")]
public class SimpleObservableCollection<T> : SimpleCollection<T>,
    IObservableList<T>
{
    /// <summary>
    /// Set while handlers run, so the Before hooks can reject edits made from inside a handler. It
    /// is not serialized, so a deserialized instance starts with it false.
    /// </summary>
    [NonSerialized]
    private bool m_isProcessingEvent = false;

    [field: NonSerialized]
    public virtual event NotifyCollectionChangedEventHandler? CollectionChanged;
    [field: NonSerialized]
    public virtual event PropertyChangedEventHandler? PropertyChanged;

    public bool IsNotifying { get => m_isNotifying; set => m_isNotifying = value; }

    /// <summary>
    /// Not serialized, so it would come back false after deserialization;
    /// OnDeserializedRestoreNotifying sets it back to true.
    /// </summary>
    [NonSerialized]
    private bool m_isNotifying = true;

    [OnDeserialized]
    private void OnDeserializedRestoreNotifying(StreamingContext context)
    {
        m_isNotifying = true;
    }

    public SimpleObservableCollection()
    {
    }

    public SimpleObservableCollection(IEnumerable<T> items) : base(items)
    {
    }

    /// <summary>
    /// The flag is inverted before it reaches the base constructor, so referenceSource true passes
    /// false.
    /// </summary>
    public SimpleObservableCollection(IList<T> items, bool referenceSource) : base(items, !referenceSource)
    {
    }

    protected override void AfterAddItemsRange(IList<T> items)
    {
        // An empty range raises nothing, so listeners never receive an Add that carries no items.
        if (items.Count == 0)
        {
            return;
        }

        RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items.AsReadOnly()));
    }

    protected override void AfterClearItems()
    {
        // A clear is reported as Reset, which carries no item list, so listeners must re-read the
        // whole collection.
        RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    protected override void AfterInsertItem(int index, T item)
    {
        RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
    }

    protected override void AfterMoveItem(int oldIndex, int newIndex, T movedItem)
    {
        // A move leaves the count unchanged, so only the indexer notification comes before the
        // Move args.
        RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, movedItem, newIndex, oldIndex), false);
    }

    protected override void AfterRemoveItem(int index, T removedItem)
    {
        RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, index));
    }

    protected override void AfterRemoveItemsRange(IList<T> removedItems)
    {
        if (removedItems.Count == 0)
        {
            return;
        }

        RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItems.AsReadOnly()));
    }

    protected override void AfterSetItem(int index, T oldItem, T newItem)
    {
        // A replace keeps the count, so countChanged is false; the args carry the new item, then
        // the old item, at the same index.
        RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, index), false);
    }

    protected override void AfterSortItems()
    {
        // A sort is reported as Reset rather than as a series of moves.
        RiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    protected override void BeforeAddItemsRange()
    {
        EnsureNoReentrancy();
    }

    protected override void BeforeClearItems()
    {
        EnsureNoReentrancy();
    }

    protected override void BeforeInsertItem()
    {
        EnsureNoReentrancy();
    }

    protected override void BeforeMoveItem()
    {
        EnsureNoReentrancy();
    }

    protected override void BeforeRemoveItem()
    {
        EnsureNoReentrancy();
    }

    protected override void BeforeRemoveItemsRange()
    {
        EnsureNoReentrancy();
    }

    protected override void BeforeSetItem()
    {
        EnsureNoReentrancy();
    }

    protected override void BeforeSortItems()
    {
        EnsureNoReentrancy();
    }

    /// <summary>
    /// Every Before hook calls this first. It throws while m_isProcessingEvent is set, which is the
    /// case when a PropertyChanged or CollectionChanged handler tries to modify this collection.
    /// </summary>
    protected void EnsureNoReentrancy()
    {
        if (m_isProcessingEvent)
        {
            throw new InvalidOperationException("Modifications to the the collection while the event is being processed are not allowed");
        }
    }
    /// <summary>
    /// countChanged and indexerChanged choose which PropertyChanged notifications come before
    /// CollectionChanged. For example, a Move passes countChanged false, so handlers get the
    /// indexer notification and then the Move args.
    /// </summary>
    protected void RiseCollectionChanged(NotifyCollectionChangedEventArgs e, bool countChanged = true,
        bool indexerChanged = true)
    {
        try
        {
            if (!IsNotifying)
            {
                return;
            }

            // The flag covers both PropertyChanged and CollectionChanged dispatch. The finally
            // block clears it whether handlers return or throw, and also after the early return
            // above.
            m_isProcessingEvent = true;

            RiseCollectionChangedInternal(e, countChanged, indexerChanged);
        }
        catch (Exception ex)
        {
            // A handler's exception is logged, then rethrown to the caller of the mutating method.
            Diagnostics.Logging.LogManager.WriteError(ex.GetLogMessage("Exception while rising collection changed"));
            throw;
        }
        finally
        {
            m_isProcessingEvent = false;
        }
    }
    protected virtual void RiseCollectionChangedInternal(NotifyCollectionChangedEventArgs e, bool countChanged = true,
        bool indexerChanged = true)
    {
        // The handlers are copied to locals, so an unsubscribe between the null check and the call
        // cannot leave a null delegate to invoke.
        PropertyChangedEventHandler? handler = PropertyChanged;
        if (handler != null)
        {
            if (countChanged)
            {
                handler(this, CollectionConstants.CountArgs);
            }
            if (indexerChanged)
            {
                handler(this, CollectionConstants.IndexerArgs);
            }
        }

        NotifyCollectionChangedEventHandler? collectionHandler = CollectionChanged;
        if (collectionHandler != null)
        {
            collectionHandler(this, e);
        }
    }

    /// <summary>
    /// Raises Reset along with the Count and indexer notifications without touching the items, so
    /// listeners rebuild their view.
    /// </summary>
    public virtual void Refresh()
    {
        RiseCollectionChanged(new(NotifyCollectionChangedAction.Reset));
    }
}
