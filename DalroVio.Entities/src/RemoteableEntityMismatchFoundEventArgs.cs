using System;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the device linked to an entity does not match the entity's model.
    /// </summary>
    public class RemoteableEntityMismatchFoundEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; }

        public string Description { get; }

        public RemoteableEntityMismatchFoundEventArgs(RemoteableEntity entity, string description)
        {
            Entity = entity;
            Description = description;
        }
    }
}
