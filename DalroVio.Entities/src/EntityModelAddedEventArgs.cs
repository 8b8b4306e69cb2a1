using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Carries the model the manager reports.
  /// </summary>
  public class EntityModelAddedEventArgs : EventArgs
  {
    public IEntityModel Model { get; private set; }

    internal EntityModelAddedEventArgs(IEntityModel model)
    {
      Model = model;
    }
  }
}
