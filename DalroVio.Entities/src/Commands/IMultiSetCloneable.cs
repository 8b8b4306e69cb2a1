namespace DalroVio.Entities.Commands
{
  /// <summary>
  /// A multi-set that can copy its values to the device at once (a clone) instead of one after
  /// the other.
  /// </summary>
  public interface IMultiSetCloneable
  {
    bool IsCloneCommand { get; }
  }
}
