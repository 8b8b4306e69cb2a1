/*
 * Clears the last import source, then resets every entry of the selected family's preset list and
 * marks it inactive, so no entry takes part in the next transfer.
 */
namespace DalroVio.Audio.Features.PresetManager
{
    using global::DalroVio.Audio.Windows;
    using global::DalroVio.Audio.Entities.Features;
    using global::DalroVio.Audio.Entities.Presets;
    using global::DalroVio.Windows.Globalization;

    public partial class PresetManagerFeature : Feature
    {
        public void ResetList()
        {
            ListLastImportSource = string.Empty;
            foreach (PresetEntry entry in PresetsList)
            {
                entry.Reset();
                entry.IsActive = false;
            }
        }
    }
}
