namespace DalroVio.Audio.Windows.Presets
{
    /// <summary>
    /// Sends presets from the library to the amplifier.
    /// </summary>
    public interface ISupportPresetImport
    {
        /// <summary>
        /// <para>Uploads a preset to the amplifier</para>
        /// </summary>
        void PresetImport(PresetEntry preset);

        /// <summary>
        /// Imports the preset.
        /// </summary>
        /// <param name="preset">The preset.</param>
        /// <param name="presetUnlockingPassword">The preset unlocking password.</param>
        void PresetImport(PresetEntry preset, string presetUnlockingPassword);

        /// <summary>
        /// Determines whether this instance can preset import.
        /// </summary>
        bool CanPresetImport();

        /// <summary>
        /// Per-module check, and the overload below narrows the check to one slot.
        /// </summary>
        bool CanPresetImport(int moduleIndex);

        bool CanPresetImport(int moduleIndex, int slotIndex);
    }
}
