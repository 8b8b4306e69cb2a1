/*
 * Event data for an entity added, passing the entity to EntityEventArgs.
 */
using System;

namespace DalroVio.Entities
{
  public class EntityAddedEventArgs : EntityEventArgs
  {
    public EntityAddedEventArgs(IEntity entity)
      : base(entity)
    {
    }
  }
}
