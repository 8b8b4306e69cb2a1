/*
 * Describes a container of entities. It raises events when an entity is added, is being removed
 * and has been removed, and lists its entities. Its add and remove calls each return a bool, and
 * it offers a parameterless Reset.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    public interface IEntityContainer : IEntityModelContainer
    {
        event EventHandler<EntityAddedEventArgs> EntityAdded;
        event EventHandler<EntityRemovedEventArgs> EntityRemoved;
        event EventHandler<EntityRemovingEventArgs> EntityRemoving;

        IEnumerable<IEntity> Entities { get; }
        bool AddEntity(IEntity entity);
        bool RemoveEntity(IEntity entity);
        void Reset();
    }
}
