using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Carries the entity removed from the container.
  /// </summary>
  public class EntityRemovedEventArgs : EventArgs
  {
    public Entity RemovedEntity{ get; private set; }

    internal EntityRemovedEventArgs(Entity entity)
    {
      RemovedEntity = entity;
    }
  }
}
