/*
 * Specialises the item list for rooms that hold other rooms. Each child that is added gets this
 * container as its parent, is watched for name and Index changes, and gets an Index if it has
 * none. When a child is removed, the indexes above it close the gap and the child is disposed. A
 * move closes the gap the same way and sets the moved child's Index back to 0. Loading rebuilds
 * each child from a stored type name, restores its state and then adds it.
 */
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using System;
using System.ComponentModel;

namespace DalroVio.Audio.Windows.Rooms;

public abstract class BaseRoomContainer<T> : BaseRoom<T> where T : BaseRoom
{
    protected BaseRoomContainer (string name) : base (name)
    {
    }

    protected override BaseStatus GetItemStatus (T item, StatusOperation operation) => item.GetStatus (operation);

    protected override void OnItemAdded (T item)
    {
        item.Parent = this;

        item.PropertyChanged -= item_PropertyChanged;

        item.PropertyChanged += item_PropertyChanged;

        // This hook runs after the item is already in the list, so the count includes it: the
        // third child added gets Index 3. An Index of 0 means none has been given.
        if (item.Index == 0) item.Index = (uint)item.Parent.CountItems ();

        base.OnItemAdded (item);
    }

    private void item_PropertyChanged (object? sender, PropertyChangedEventArgs e)
    {
        // Changes to a child's name or Index are raised again as an "Items" property change on
        // this container.
        if (e.PropertyName == NAME_REGISTRY_KEY || e.PropertyName == "Index")
        {
            OnPropertyChanged ("Items");
        }
    }

    protected override void OnItemRemoved (T item)
    {
        foreach (T _item in GetItems ())
        {
            // Removing the child with Index 2 from 1, 2, 3 leaves 1, 2.
            if (_item.Index > item.Index) _item.Index--;
        }

        item.PropertyChanged -= item_PropertyChanged;

        base.OnItemRemoved (item);

        // Disposal comes after the removal notifications, so the handlers receive an object that
        // has not yet been disposed.
        item.Dispose ();
    }

    protected override void OnItemMoved (T item)
    {
        base.OnItemMoved (item);

        foreach (T _item in GetItems ())
        {
            if (_item.Index > item.Index) _item.Index--;
        }

        // MoveItem calls this before newParent.AddItem, so the 0 lets the receiving container's
        // OnItemAdded give the child its next index.
        item.Index = 0;
    }

    protected static bool TryGetRoomTypeFromStatus (BaseStatus status, out Type type)
    {
        if (status.Registry.TryGetValue ("Type", out var _type) && _type != null)
        {
            // If Type.GetType cannot resolve the name it returns null, and the method then returns
            // false.
            type = Type.GetType (_type.ToString ()!)!;

            return type != null;
        }

        type = null!;

        return false;
    }

    protected override void SetItemStatus (BaseStatus status, StatusOperation operation)
    {
        if (!TryGetRoomTypeFromStatus (status, out var type)) return;

        T? instance;

        // Only these two concrete types are rebuilt, and any other type is skipped. The as T cast
        // gives null when the created room is not a T, and that status is then dropped.
        if (type == typeof (RoomContainer)) instance = new RoomContainer (status.Registry [ NAME_REGISTRY_KEY ] as string) as T;

        else if (type == typeof (Room)) instance = new Room (status.Registry [ NAME_REGISTRY_KEY ] as string, (Enums.RoomType)status.Registry [ "RoomType" ]) as T;

        else return;

        if (instance != null)
        {
            // The state is restored before the child joins the list and raises the add events.
            instance.SetStatus (status, operation);

            AddItem (instance);
        }
    }
}
