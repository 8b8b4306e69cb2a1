namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// Picks the preset block of the DSP memory. <see cref="MemoryMap.PresetArea"/> casts the value to
    /// ushort and places block N at 0x04810000 + N * 0x20000, and replies are read back as block 0
    /// or block 1 (see the incoming messages), so only two numeric values exist. Callers name the
    /// working block in many ways; the protocol handler keys the replies of every read of that block
    /// on the Factory instance, so all those names share block 0. The names of the second block share 1.
    /// </summary>
    public enum PresetNumberEnum : ushort
    {
        Preset0 = 0,
        PRESET_0 = Preset0,
        U0 = Preset0,
        PresetAlpha = Preset0,
        Factory = Preset0,
        Current = Preset0,
        CurrentPreset = Preset0,
        PresetCurrent = Preset0,
        ActivePreset = Preset0,
        Operative = Preset0,
        NOT_SET = Preset0,
        NOT_LOADED = Preset0,
        Unknown = Preset0,

        One = 1,
        PRESET_1 = One,
        User1 = One,
        UserAux = One,
    }
}
