using System;
using DalroVio.Entities.Communication;

namespace DalroVio.Entities;

/// <summary>
/// An entity linker, links an entity to the actual remote device.
/// </summary>
public abstract class RemoteableEntityLinker
{
    /// <summary>
    /// Signals to the system that a command has failed.
    /// </summary>
    protected void SignalCommandFailed(RemoteableEntity entity, Command command)
    {
        // Forwards straight to the entity with no null check, so a null entity throws
        // NullReferenceException here; the linker adds no state of its own.
        entity._CommandFailed(command);
    }
    /// <summary>
    /// Signals to given device linked status has changed regarding it's busy status. Busy link status means it's used/taken by other entities
    /// or non-shareable by systems.
    /// </summary>
    protected void SignalLinkBusyStatusChanged(RemoteableEntity entity, bool status)
    {
        entity._LinkBusyStatusChanged(status);
    }
    /// <summary>
    /// Signals to the entity that a new device has been linked to the entity.
    /// </summary>
    protected void SignalLinked(RemoteableEntity entity, string entityId, string communicationId, string protocolId, bool linkActive, CommunicationAddress address,
        string discoveryString, string firmwareVersionString, Guid universoProjectId)
    {
        // Argument order differs from the state-change call below: linkActive comes before address
        // here but last there, so keep callers matched to each signature.
        entity._Link(entityId, communicationId, protocolId, linkActive, address, discoveryString, firmwareVersionString, universoProjectId);
    }
    /// <summary>
    /// Signals to the entity that a given device has changed status.
    /// </summary>
    protected void SignalLinkStateChanged(RemoteableEntity entity, string communicationId, CommunicationAddress address,
        string protocolId, string discoveryString,
        string firmwareVersionString, Guid universoProjectId, bool linkActive)
    {
        // Unlike SignalLinked, this passes communicationId and protocolId without an entityId, so
        // it updates an existing link rather than creating one.
        entity._SignalLinkStateChanged(communicationId, address, protocolId, discoveryString, firmwareVersionString, universoProjectId, linkActive);
    }
    /// <summary>
    /// Signals to the entity that information about a linked device has changed.
    /// </summary>
    protected void SignalRemoteInfoChanged(RemoteableEntity entity, string discoveryString, string firmwareVersionString, Guid universoProjectId)
    {
        entity._SignalRemoteInfoChanged(discoveryString, firmwareVersionString, universoProjectId);
    }
    /// <summary>
    /// Signals to the given entity that a device has been unlinked.
    /// </summary>
    protected void SignalUnlinked(RemoteableEntity entity)
    {
        entity._Unlink();
    }
    /// <summary>
    /// Signals to the entity that a device is being unlinked.
    /// </summary>
    protected void SignalUnlinking(RemoteableEntity entity)
    {
        // Meant to precede SignalUnlinked for the same entity; this base class does not enforce
        // that order.
        entity._Unlinking();
    }
}
