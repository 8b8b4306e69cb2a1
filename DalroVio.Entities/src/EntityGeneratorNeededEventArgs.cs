using System;

namespace DalroVio.Entities
{
  /// <summary>
  /// Generator is settable so a handler can supply the generator. It stays null if no handler
  /// does.
  /// </summary>
  public class EntityGeneratorNeededEventArgs : EventArgs
  {
    public IEntityGenerator? Generator { get; set; }

    public bool Handled { get; set; }
    public System.Type EntityType { get; private set; }
    public object? Tag { get; private set; }

    public EntityGeneratorNeededEventArgs(Type entityType, object? tag = null)
    {
      EntityType = entityType;
      Tag = tag;
    }

    public EntityGeneratorNeededEventArgs()
      : this(null)
    {
    }

  }
}
