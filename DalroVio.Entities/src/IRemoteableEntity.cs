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
        /// True while the entity is busy with an operation of its own (e.g. a firmware update).
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// True while a forced initialization waits for its delay before it starts.
        /// </summary>
        bool IsWaitingForForcedDelayedInit { get; }

        /// <summary>
        /// Stops talking to the device until the link is resumed.
        /// </summary>
        void PauseCommunicationLink();

        /// <summary>
        /// Talks to the device again, ignoring the next desynchronization and/or starting a new initialization when asked.
        /// </summary>
        void ResumeCommunicationLink(bool ignoreNextDesynchronization, bool forceInitialization);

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
