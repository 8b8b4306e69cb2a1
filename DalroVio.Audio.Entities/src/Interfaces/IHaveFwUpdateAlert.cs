using DalroVio.Network;

namespace DalroVio.Audio.Entities.Interfaces
{
  /// <summary>
  /// Entity models that warn the user before a firmware update of one of their devices starts.
  /// </summary>
  public interface IHaveFwUpdateAlert
  {
    /// <summary>
    /// The warning shown before the device is updated.
    /// </summary>
    SelectionAlert GetSelectionAlert(RemoteEntity entity);
  }
}
