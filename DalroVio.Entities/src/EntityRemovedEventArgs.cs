/*
 * Event data for an entity removed, passing the entity to EntityEventArgs.
 */
using System;

namespace DalroVio.Entities
{
  public class EntityRemovedEventArgs : EntityEventArgs
  {
    public EntityRemovedEventArgs(IEntity entity)
      : base(entity)
    {
    }
  }
}
