using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Entity is untyped object and may be any model.
  /// </summary>
  public class EntityModelRemovedEventArgs : EventArgs
  {
    public object Entity { get; private set; }

    internal EntityModelRemovedEventArgs(object entity)
    {
      Entity = entity;
    }
  }
}
