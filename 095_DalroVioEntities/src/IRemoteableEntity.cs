using System;
using System.Collections.Generic;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Entities
{
    /// <summary>
    /// Entity that can be linked to a device: commands go to the device, operations come back.
    /// </summary>
    public interface IRemoteableEntity : IEntity
    {
        event LinkStateChangedEventHandler LinkStateChanged;
        event LinkUpEventHandler LinkUp;
        event LinkDownEventHandler LinkDown;

        RemoteableComponent.WithCommand<string> RemoteableName { get; }

        string Serial { get; }

        string LinkId { get; }

        string CommunicationId { get; }

        CommunicationAddress CommunicationAddress { get; }

        LinkState LinkState { get; }

        bool IsLinked { get; }

        bool IsLinkActive { get; }

        bool IsInitializing { get; }

        /// <summary>
        /// Whether the logged-in user may edit the device (write access on its editable name).
        /// </summary>
        bool IsEditable { get; }

        /// <summary>
        /// Commands sent to the device and not answered yet that pass the filter (all when null).
        /// </summary>
        IList<Command> GetWaitingResponseCommands(Func<Command, bool> isCommandValid);
    }
}
