using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the entity starts pushing its local values to the device.
    /// </summary>
    public class RealignStartedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Command Command { get; }

        public RealignStartedEventArgs(RemoteableEntity entity, Command command)
        {
            Entity = entity;
            Command = command;
        }
    }
}
