using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Carries the entity an event is about.
  /// </summary>
  public class EntityEventArgs : EventArgs
  {
    public IEntity Entity { get; }

    public EntityEventArgs(IEntity entity)
    {
      Entity = entity;
    }
  }
}
