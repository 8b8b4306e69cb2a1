using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when an operation from the device was handled by the entity.
    /// </summary>
    public class OperationExecutedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Operation Operation { get; }

        public OperationExecutedEventArgs(RemoteableEntity entity, Operation operation)
        {
            Entity = entity;
            Operation = operation;
        }
    }
}
