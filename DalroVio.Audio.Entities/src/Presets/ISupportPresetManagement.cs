/*
 * Exposes one flag telling whether preset management is available.
 */
namespace DalroVio.Audio.Entities.Presets
{
  public interface ISupportPresetManagement
  {
    bool IsPresetManagementAvailable { get; }
  }
}
