using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when a realign is given up (e.g. the link went down); local values are then rolled back to the device values.
    /// </summary>
    public class RealignAbortedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Command Command { get; }

        public RealignAbortedEventArgs(RemoteableEntity entity, Command command)
        {
            Entity = entity;
            Command = command;
        }
    }
}
