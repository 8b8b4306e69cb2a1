using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Entity is untyped object and may be any model.
  /// </summary>
  public class EntityModelAddedEventArgs : EventArgs
  {
    public object Entity { get; private set; }

    internal EntityModelAddedEventArgs(object entity)
    {
      Entity = entity;
    }
  }
}
