/*
 * Keeps a typed list of items for a room and exposes it read-only, so outside code can change it
 * only through AddItem, RemoveItem, MoveItem and ClearItems. Each successful add, remove or move
 * goes through an overridable hook that notifies the parent room and raises the matching event. An
 * add first passes CanAddItem and is reported only when TryAdd accepts the item, and a removal is
 * reported only when the item was present. Saving writes each item under a numbered "items." key
 * through GetItemStatus. Loading may clear the items, then restores the base state, then passes
 * each stored item status to SetItemStatus.
 */
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Windows.Rooms;

public abstract class BaseRoom<T> : BaseRoom
{
    private readonly ThreadSafeObservableCollection<T> m_items;

    protected abstract BaseStatus GetItemStatus (T item, StatusOperation operation);

    protected abstract void SetItemStatus (BaseStatus status, StatusOperation operation);

    public IReadOnlyObservableCollection<T> Items { get; private set; }

    public event EventHandler<EventArgsWrapper<T>>? ItemAdded;

    public event EventHandler<EventArgsWrapper<T>>? ItemRemoved;

    public event EventHandler<EventArgsWrapper<T>>? ItemMoved;

    protected BaseRoom (string name) : base(name)
    {
        m_items = new ();

        Items = m_items.AsReadOnlyBindable ();
    }

    /******************************************************************/

    protected virtual bool CanAddItem (T item) => true;

    protected override void DisposeManagedResources ()
    {
        // Clearing runs the removal hook for every item before the base cleanup runs.
        ClearItems ();

        base.DisposeManagedResources ();
    }

    protected virtual void OnItemAdded (T item)
    {
        Parent?.OnSubChildAdded (this, item!);

        ItemAdded?.Invoke (this, new EventArgsWrapper<T> (item));
    }

    protected virtual void OnItemRemoved (T item)
    {
        Parent?.OnSubChildRemoved (this, item!);

        ItemRemoved?.Invoke (this, new EventArgsWrapper<T> (item));
    }

    protected virtual void OnItemMoved (T item) => ItemMoved?.Invoke (this, new EventArgsWrapper<T> (item));

    public void AddItem (T item)
    {
        if (!CanAddItem (item)) return;

        // The hook fires only when TryAdd reports that the item went in, so a rejected add raises
        // no event.
        if (m_items.TryAdd (item)) OnItemAdded (item);
    }

    public override void AddItem (object item) => AddItem ((T)item);

    public void ClearItems ()
    {
        // A snapshot is taken before Clear so that each removed item can still be reported, and
        // the hooks then see a list that is already empty.
        var items = m_items.ToList ();

        m_items.Clear ();

        foreach (var item in items) OnItemRemoved (item);
    }

    public override IEnumerable GetItems () => m_items;

    public override int CountItems () => m_items.Count;

    /// <summary>
    /// An object that is not a T returns false here, while the object overloads of AddItem,
    /// RemoveItem and MoveItem cast and can throw.
    /// </summary>
    public override bool ContainsItem (object item) => (item is T t && m_items.Contains (t));

    public override BaseStatus GetStatus (StatusOperation operation = StatusOperation.SAVE)
    {
        var result = base.GetStatus (operation);

        var index = 0;

        foreach (var item in m_items)
        {
            // Keys follow list order, so three items are saved as "items.0", "items.1" and
            // "items.2".
            result.Registry [ $"items.{index}" ] = GetItemStatus (item, operation);
            index++;
        }

        return result;
    }

    public override bool RemoveItem (object item) => RemoveItem ((T)item);

    public bool RemoveItem (T item)
    {
        var result = m_items.Remove (item);

        if (result) OnItemRemoved (item);

        return result;
    }

    public override void MoveItem (object item, BaseRoom newParent) => MoveItem ((T)item, newParent);

    public void MoveItem (T item, BaseRoom newParent)
    {
        // OnItemMoved runs here in place of OnItemRemoved, so the parent's sub-child-removed
        // notification and ItemRemoved do not fire on a move.
        if (m_items.Remove (item))
        {
            OnItemMoved (item);
        }

        // This runs even when the item was not in this room, so the call adds it to newParent
        // anyway, subject to that room's CanAddItem.
        newParent.AddItem (item!);
    }

    public override void SetStatus (BaseStatus status, StatusOperation operation = StatusOperation.SAVE)
    {
        // The items are cleared unless the registry holds the no-reset flag set to true; when the
        // flag is missing, they are cleared.
        if (!status.Registry.TryGetValue (NO_RESET_ITEM_REGISTRY_KEY, out bool noReset) || !noReset) ClearItems ();

        base.SetStatus (status, operation);

        // Only BaseStatus values under keys starting with "items." are restored, and they come in
        // the registry's enumeration order, not by their numeric suffix.
        foreach (var itemStatus in status.Registry.Where (x => x.Key.StartsWith ("items.")).Select (x => x.Value).OfType<BaseStatus> ()) SetItemStatus (itemStatus, operation);
    }

    /******************************************************************/
}
