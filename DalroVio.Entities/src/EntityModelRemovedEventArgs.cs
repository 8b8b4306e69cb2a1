using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Carries the model the manager reports.
  /// </summary>
  public class EntityModelRemovedEventArgs : EventArgs
  {
    public IEntityModel Model { get; private set; }

    internal EntityModelRemovedEventArgs(IEntityModel model)
    {
      Model = model;
    }
  }
}
