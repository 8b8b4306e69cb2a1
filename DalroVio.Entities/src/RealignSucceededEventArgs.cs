using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the device confirmed the realign.
    /// </summary>
    public class RealignSucceededEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Command Command { get; }

        public Operation Operation { get; }

        public RealignSucceededEventArgs(RemoteableEntity entity, Command command, Operation operation)
        {
            Entity = entity;
            Command = command;
            Operation = operation;
        }
    }
}
