/*
 * Root of the room tree, named "Home", which holds folders of rooms and further folders. It starts
 * with one folder, "Folder", that contains one "Workspace" room, and it goes back to that default
 * and raises Reset when the audio system resets. Besides the inherited save and load,
 * PrepareStatus readies a stored tree for loading: it rewrites entity Ids through a map, writes
 * the no-reset flag on the prepared levels and counts the rooms. The class can also list the
 * entity Ids found in a stored tree and collect all rooms in name order. When SortAz is switched
 * on, the folders are renumbered alphabetically.
 */
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace DalroVio.Audio.Windows.Rooms;

[Export]
public class RoomsManager : BaseRoomContainer<RoomContainer>, ICanLoadTemplate
{
    public event EventHandler? Reset;

    public RoomType RoomType { get; }

    private bool m_sortAz;
    public bool SortAz
    {
        get => m_sortAz;
        set
        {
            if (m_sortAz == value) return; m_sortAz = value;

            // Switching SortAz off leaves the current indexes as they are, because ReorderItemsAz
            // returns at once for false.
            ReorderItemsAz (m_sortAz);

            OnPropertyChanged (nameof (SortAz));
        }
    }

    private readonly IAudioPluginHost m_host;

    public RoomsManager (RoomType roomType) : base ("Home")
    {
        m_host = PIoC.Get<IAudioPluginHost> ()!;

        RoomType = roomType;

        m_host.AudioSystem.Resetted += AudioSystem_Reset;

        // The folder gets its room before it is added, so the folder's OnItemAdded gives the room
        // Index 1, and the manager then gives the folder Index 1.
        addDefaultItems ();
    }

    private void AudioSystem_Reset (object? sender, AudioSystemResettedEventArgs e)
    {
        // Clearing runs the removal hook, which disposes each old folder before the new default is
        // built.
        ClearItems ();

        addDefaultItems ();

        Reset?.Invoke (this, EventArgs.Empty);
    }

    private void addDefaultItems ()
    {
        var container = new RoomContainer ("Folder");
        var workspace = new Room ("Workspace", RoomType);

        container.AddItem (workspace);

        AddItem (container);
    }

    protected override void DisposeManagedResources ()
    {
        m_host.AudioSystem.Resetted -= AudioSystem_Reset;

        base.DisposeManagedResources ();
    }

    public override void SetStatus (BaseStatus status, StatusOperation operation = StatusOperation.SAVE)
    {
        // The base load rebuilds the folders first, so the SortAz value applied afterwards orders
        // the loaded folders, and Reset then tells listeners that the tree was replaced.
        base.SetStatus (status, operation);

        if (status.Registry.TryGetValue ("SortAz", out bool inputSortAz)) SortAz = inputSortAz;

        Reset?.Invoke (this, EventArgs.Empty);
    }

    public void PrepareStatus (IReadOnlyDictionary<string, string> newGuidsMap, BaseStatus status, bool resetActualSystem = true)
    {
        // With resetActualSystem false this stores true, so the later load keeps the existing
        // items instead of clearing them.
        status.Registry [ NO_RESET_ITEM_REGISTRY_KEY ] = !resetActualSystem;

        var roomsCounter = 0;
        BaseStatus? singleRoomStatus = null;

        // Each "items." value is cast to BaseStatus, so a value of any other kind throws here.
        foreach (BaseStatus item in status.Registry.Where (x => x.Key.StartsWith ("items.")).ToList ().Select (item => (BaseStatus)item.Value))
        {
            if (TryGetRoomTypeFromStatus (item, out var type))
            {
                if (type == typeof (Room))
                {
                    item.Registry [ NO_RESET_ITEM_REGISTRY_KEY ] = !resetActualSystem;

                    foreach (BaseStatus entity in item.Registry.Where (x => x.Key.StartsWith ("items.")).ToList ().Select (entity => (BaseStatus)entity.Value))
                    {
                        // An Id that is missing from the map keeps its old value, and the lookup
                        // uses the Guid's default string form.
                        if (entity.Registry.TryGetValue ("Id", out Guid oldId))
                        {
                            if (newGuidsMap.TryGetValue (oldId.ToString (), out var newId))
                            {
                                // Guid.Parse throws if the mapped string is not a valid Guid.
                                entity.Registry [ "Id" ] = Guid.Parse (newId);
                            }
                        }
                    }

                    roomsCounter++;
                    // The last room seen is remembered, and it is kept only if the final count is
                    // 1.
                    singleRoomStatus = item;
                }
                else if (type == typeof (RoomContainer) || type == typeof (RoomsManager))
                {
                    // The recursive call writes the nested count and single room into the child's
                    // registry, and they are read just below. A folder with two rooms next to one
                    // top-level room gives a count of 3.
                    PrepareStatus (newGuidsMap, item, resetActualSystem);

                    roomsCounter += (int)item.Registry [ ROOMS_COUNT_REGISTRY_KEY ];

                    if (item.Registry.TryGetValue (SINGLE_ROOM_REGISTRY_KEY, out BaseStatus? folderSingleRoomStatus)) singleRoomStatus = folderSingleRoomStatus;
                }
            }
        }

        status.Registry [ ROOMS_COUNT_REGISTRY_KEY ] = roomsCounter;

        // When there is exactly one room anywhere in the tree, its status is recorded; with zero
        // or several rooms, this key is left untouched.
        if (roomsCounter == 1) status.Registry [ SINGLE_ROOM_REGISTRY_KEY ] = singleRoomStatus;
    }

    /// <summary>
    /// Walks a stored tree depth first and lazily yields each entity Id stored under a room,
    /// skipping entries whose type cannot be resolved.
    /// </summary>
    public static IEnumerable<Guid> FindEntitiesIdInStatus (BaseStatus status)
    {
        foreach (BaseStatus item in status.Registry.Where (x => x.Key.StartsWith ("items.")).ToList ().Select (item => (BaseStatus)item.Value))
        {
            if (TryGetRoomTypeFromStatus (item, out var type))
            {
                if (type == typeof (Room))
                {
                    foreach (BaseStatus entity in item.Registry.Where (x => x.Key.StartsWith ("items.")).ToList ().Select (entity => (BaseStatus)entity.Value))
                    {
                        if (entity.Registry.TryGetValue ("Id", out Guid newId))
                        {
                            yield return newId;
                        }
                    }

                    continue;
                }

                if (type == typeof (RoomContainer) || type == typeof (RoomsManager))
                {
                    foreach (Guid newItem in FindEntitiesIdInStatus (item)) yield return newItem;
                }
            }
        }
    }

    public IEnumerable<Room> GetAllRooms ()
    {
        var result = new List<Room> ();

        // Folders are walked in name order, and within each, the folder's own rooms come before
        // the rooms of its sub-folders.
        foreach (var roomContainer in GetItems ().OfType<RoomContainer> ().OrderBy (r => r.Name))
        {
            result.AddRange (getAllRooms (roomContainer));
        }

        return result;
    }

    private IEnumerable<Room> getAllRooms (BaseRoom baseRoom)
    {
        var result = new List<Room> ();

        if (baseRoom is Room room) result.Add (room);

        else if (baseRoom is RoomContainer)
        {
            // A folder holding rooms B and A and a sub-folder X that holds C gives A, B, C.
            result.AddRange (
                baseRoom
                .GetItems ()
                .OfType<Room> ()
                .OrderBy (r => r.Name)
                );
        }

        foreach (var subRoomContainer in baseRoom.GetItems ().OfType<RoomContainer> ().OrderBy (r => r.Name))
        {
            result.AddRange (getAllRooms (subRoomContainer));
        }

        return result;
    }

    public override BaseStatus GetStatus (StatusOperation operation = StatusOperation.SAVE)
    {
        var result = base.GetStatus (operation);

        result.Registry [ "SortAz" ] = SortAz;

        return result;
    }

    protected override void SetItemStatus (BaseStatus status, StatusOperation operation)
    {
        base.SetItemStatus (status, operation);

        if (status.Registry.TryGetValue ("SortAz", out bool inputSortAz)) SortAz = inputSortAz;
    }

    public override void ReorderItemsAz (bool sortAz)
    {
        // With false, the indexes are left unchanged.
        if (!sortAz) return;

        uint index = 0;

        foreach (var roomContainer in GetItems ().OfType<RoomContainer> ().OrderBy (r => r.Name))
        {
            // The numbering here starts at 0, so folders named B, A and C get the indexes 1, 0 and
            // 2.
            roomContainer.Index = index;
            // Passing true makes each folder run its own reordering as well.
            roomContainer.ReorderItemsAz (true);

            index++;
        }
    }
}
