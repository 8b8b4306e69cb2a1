/*
 * Saves a preset by number or by entry, with saving and saved hooks.
 */
namespace DalroVio.Audio.Entities.Presets
{
  public interface ISupportPresetSave
  {
    /// <summary>
    /// When moduleId is omitted, calls made through this interface pass 0, whatever default an
    /// implementation declares.
    /// </summary>
    bool CanPresetSave(int presetNumber, int moduleId = 0);
    void PresetSave(int presetNumber);
    void PresetSave(PresetEntry entry);
    void OnPresetSaving(PresetEntry preset);
    void OnPresetSaving(int presetNumber);
    void OnPresetSaved(PresetEntry preset, bool result);
  }
}
