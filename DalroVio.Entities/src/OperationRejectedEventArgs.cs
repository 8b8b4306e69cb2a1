using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the handler registered for an operation refused it.
    /// </summary>
    public class OperationRejectedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Operation Operation { get; }

        public OperationRejectedEventArgs(RemoteableEntity entity, Operation operation)
        {
            Entity = entity;
            Operation = operation;
        }
    }
}
