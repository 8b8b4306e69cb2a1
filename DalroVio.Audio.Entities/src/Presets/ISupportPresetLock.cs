/*
 * Reports whether locking is possible and whether a preset, given by module and preset id, is
 * locked.
 */
namespace DalroVio.Audio.Entities.Presets
{
  public interface ISupportPresetLock
  {
    bool CanPresetLock();
    bool PresetIsLocked(int moduleId, int presetId);
  }
}
