/*
 * Queries whether locking is allowed and whether a given module's preset is locked.
 */
namespace DalroVio.Audio.Windows.Presets
{
    public interface ISupportPresetLock
    {
        bool CanPresetLock();
        bool PresetIsLocked(int moduleId, int presetId);
    }
}
