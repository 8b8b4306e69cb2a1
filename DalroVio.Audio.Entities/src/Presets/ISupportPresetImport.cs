/*
 * Imports a PresetEntry, optionally with an unlocking password; CanPresetImport narrows from a
 * general check to a module, then to a module slot.
 */
namespace DalroVio.Audio.Entities.Presets
{
  public interface ISupportPresetImport
  {
    void PresetImport(PresetEntry preset);
    void PresetImport(PresetEntry preset, string presetUnlockingPassword);
    bool CanPresetImport();
    bool CanPresetImport(int moduleIndex);
    bool CanPresetImport(int moduleIndex, int slotIndex);
  }
}
