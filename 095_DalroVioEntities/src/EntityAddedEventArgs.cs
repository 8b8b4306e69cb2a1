using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Carries the entity added to the container.
  /// </summary>
  public class EntityAddedEventArgs : EventArgs
  {
    public Entity AddedEntity{ get; private set;}

    internal EntityAddedEventArgs(Entity entity)
    {
      AddedEntity = entity;
    }
  }
}
