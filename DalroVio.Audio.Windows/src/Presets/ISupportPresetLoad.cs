namespace DalroVio.Audio.Windows.Presets
{
    /// <summary>
    /// Recall by number or by entry, with loading and loaded notices.
    /// </summary>
    public interface ISupportPresetLoad
    {
        /// <summary>
        /// <para>Recalls a preset from the amplifier</para>
        /// </summary>
        void PresetLoad(int presetNumber);

        /// <summary>
        /// Presets the load.
        /// </summary>
        /// <param name="preset">The preset.</param>
        void PresetLoad(PresetEntry preset);

        /// <summary>
        /// <para>Determines whether this instance [can preset load] the specified preset number.</para>
        /// </summary>
        bool CanPresetLoad(int presetNumber);

        /// <summary>
        /// <para>Tells when you start loading a preset</para>
        /// </summary>
        void OnPresetLoading(PresetEntry preset);

        /// <summary>
        /// <para>Tells when you start loading a preset</para>
        /// </summary>
        void OnPresetLoading(int presetNumber);

        /// <summary>
        /// <para>Tells when a preset has been loaded</para>
        /// </summary>
        void OnPresetLoaded(PresetEntry preset, bool result);
    }
}
