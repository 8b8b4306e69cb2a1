namespace DalroVio.Audio.Common.Commands.Misc
{
    /// <summary>
    /// Channel-level constants the DSP4 protocol handler writes with; the handler casts a preset id to
    /// the DSP4 preset number.
    /// </summary>
    public static class Channel
    {
        /// <summary>
        /// Preset the channel writes go to. The sources give no value: BQCurrent is the first and
        /// only member, 0, the DSP4 current preset.
        /// </summary>
        public enum PresetId : ushort
        {
            BQCurrent,
        }
    }
}
