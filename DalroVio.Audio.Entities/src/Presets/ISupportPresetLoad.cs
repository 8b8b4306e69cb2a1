/*
 * Loads a preset by number or by PresetEntry, with CanPresetLoad checked by number and with
 * loading and loaded hooks, the latter carrying a bool result.
 */
namespace DalroVio.Audio.Entities.Presets
{
  public interface ISupportPresetLoad
  {
    void PresetLoad(int presetNumber);
    void PresetLoad(PresetEntry preset);
    bool CanPresetLoad(int presetNumber);
    void OnPresetLoading(PresetEntry preset);
    void OnPresetLoading(int presetNumber);
    void OnPresetLoaded(PresetEntry preset, bool result);
  }
}
