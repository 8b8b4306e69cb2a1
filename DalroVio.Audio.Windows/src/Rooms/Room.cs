/*
 * A room of audio entities that stays in step with the host's audio system: when an entity is
 * removed from the system it leaves this room, and a system reset empties the room. Saved state
 * stores only entity Ids. On load, an Id whose entity already exists is added at once, while any
 * other waits in a pending list until the audio system reports that entity. Global entities are
 * never accepted. The room type and zoom are saved alongside the items.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Utilities;
using System;
using System.Linq;

namespace DalroVio.Audio.Windows.Rooms;

public class Room : BaseRoom<IEntity>
{
    /// <summary>
    /// Holds Ids from loaded state whose entities did not exist yet, and each is removed once its
    /// entity arrives.
    /// </summary>
    private readonly ThreadSafeList<Guid> m_toAddGuids;
    private readonly IAudioPluginHost m_host;

    public RoomType RoomType { get; }

    private double m_zoom;
    public double Zoom
    {
        get => m_zoom;
        set
        {
            if (m_zoom == value) return; m_zoom = value;

            OnPropertyChanged (nameof (Zoom));
        }
    }

    public Room (string name, RoomType roomType) : base (name)
    {
        // The host is resolved once here, and the three audio system subscriptions made below are
        // undone in DisposeManagedResources.
        m_host = PIoC.Get<IAudioPluginHost> ()!;
        m_toAddGuids = new ();

        m_host.AudioSystem.EntityAdded += AudioSystem_EntityAdded;
        m_host.AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;
        m_host.AudioSystem.Resetted += AudioSystem_Resetted;

        RoomType = roomType;

        m_zoom = 1;
    }

    private void AudioSystem_Resetted (object? sender, AudioSystemResettedEventArgs e)
    {
        ClearItems ();
    }

    private void AudioSystem_EntityRemoved (object? sender, EntityRemovedEventArgs e)
    {
        // If this room never held the entity, RemoveItem returns false and raises nothing, so
        // every room can listen safely.
        RemoveItem (e.Entity);
    }

    private void AudioSystem_EntityAdded (object? sender, EntityAddedEventArgs e)
    {
        // Only entities this room is waiting for are taken, so a new entity is not added to rooms
        // that never stored it.
        if (!m_toAddGuids.Contains (e.Entity.Id)) return;

        AddItem (e.Entity);

        m_toAddGuids.Remove (e.Entity.Id);
    }

    protected override bool CanAddItem (IEntity item)
    {
        // Entities marked global are refused, whatever the base rule says.
        if (item is IGlobable globable && globable.IsGlobal) return false;

        return base.CanAddItem (item);
    }

    protected override void DisposeManagedResources ()
    {
        m_host.AudioSystem.EntityAdded -= AudioSystem_EntityAdded;
        m_host.AudioSystem.EntityRemoved -= AudioSystem_EntityRemoved;
        m_host.AudioSystem.Resetted -= AudioSystem_Resetted;

        base.DisposeManagedResources ();
    }

    protected override BaseStatus GetItemStatus (IEntity item, StatusOperation operation)
    {
        var result = new BaseStatus ();

        // Only the Id is stored, and the entity itself is looked up again on load.
        result.Registry [ "Id" ] = item.Id;

        return result;
    }

    protected override void SetItemStatus (BaseStatus status, StatusOperation operation)
    {
        // The stored value must be a boxed Guid, or the unboxing cast throws.
        var id = (Guid)status.Registry [ "Id" ];

        var entity = m_host.AudioSystem.Entities.FirstOrDefault (x => x.Id == id);

        //  If entity exists, add it right away
        if (entity != null) AddItem (entity);

        //  Otherwise add to wait list and ensure it is added once it appears
        else m_toAddGuids.Add (id);
    }

    public override BaseStatus GetStatus (StatusOperation operation = StatusOperation.SAVE)
    {
        var result = base.GetStatus (operation);

        result.Registry [ "RoomType" ] = (int)RoomType;
        result.Registry [ "Zoom" ] = m_zoom;

        return result;
    }

    public override void SetStatus (BaseStatus status, StatusOperation operation = StatusOperation.SAVE)
    {
        // Pending Ids from an earlier load are dropped before the base load adds new ones, so an
        // entity that arrives later cannot join this room on stale state.
        m_toAddGuids.Clear ();

        // Zoom is set through the property so that a change raises PropertyChanged. When the key
        // is missing, the zoom keeps its current value, which is 1 for a new room.
        if (status.Registry.TryGetValue ("Zoom", out double inputZoom)) Zoom = inputZoom;

        base.SetStatus (status, operation);
    }
}
