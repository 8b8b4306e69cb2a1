using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the device answered the initialization; WasDesynchronized tells whether local and device values had to be reconciled.
    /// </summary>
    public class InitializationSucceededEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Command Command { get; }

        public Operation Operation { get; }

        public bool WasDesynchronized { get; }

        public InitializationSucceededEventArgs(RemoteableEntity entity, Command command, Operation operation, bool wasDesynchronized)
        {
            Entity = entity;
            Command = command;
            Operation = operation;
            WasDesynchronized = wasDesynchronized;
        }
    }
}
