using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the initialization command failed.
    /// </summary>
    public class InitializationFailedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Command Command { get; }

        public string Reason { get; }

        public InitializationFailedEventArgs(RemoteableEntity entity, Command command, string reason)
        {
            Entity = entity;
            Command = command;
            Reason = reason;
        }
    }
}
