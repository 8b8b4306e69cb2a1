using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the realign command failed.
    /// </summary>
    public class RealignFailedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Command Command { get; }

        public string Reason { get; }

        public RealignFailedEventArgs(RemoteableEntity entity, Command command, string reason)
        {
            Entity = entity;
            Command = command;
            Reason = reason;
        }
    }
}
