using System;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised just before an entity leaves its container.
    /// </summary>
    public class EntityRemovingEventArgs : EventArgs
    {
        public IEntity Entity { get; }

        public EntityRemovingEventArgs(IEntity entity)
        {
            Entity = entity;
        }
    }
}
