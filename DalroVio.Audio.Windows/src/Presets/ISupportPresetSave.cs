namespace DalroVio.Audio.Windows.Presets
{
    /// <summary>
    /// Save a preset to the library, with saving and saved notices.
    /// </summary>
    public interface ISupportPresetSave
    {
        /// <summary>
        /// moduleId defaults to 0, so callers with one module can leave it out.
        /// </summary>
        bool CanPresetSave(int presetNumber, int moduleId = 0);


        /// <summary>
        /// <para>Saves the preset to the preset library</para>
        /// </summary>
        void PresetSave(int presetNumber);


        /// <summary>
        /// Presets the save.
        /// </summary>
        void PresetSave(PresetEntry entry);
        
        /// <summary>
        /// <para>Tells when you send a command to save a preset in the preset library</para>
        /// </summary>
        void OnPresetSaving(PresetEntry preset);

        /// <summary>
        /// <para>Tells when you send a command to save a preset in the preset library</para>
        /// </summary>
        void OnPresetSaving(int presetNumber);

        /// <summary>
        /// <para>Tells when an instance of a preset has been saved</para>
        /// </summary>
        void OnPresetSaved(PresetEntry preset, bool result);
    }
}
