using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when an operation arrived while the entity was not linked, so it was not applied.
    /// </summary>
    public class OperationIgnoredEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public Operation Operation { get; }

        public OperationIgnoredEventArgs(RemoteableEntity entity, Operation operation)
        {
            Entity = entity;
            Operation = operation;
        }
    }
}
