namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// Which kind of on-board preset a preset command works on; Both covers presets and speaker
    /// presets alike.
    /// </summary>
    public enum PresetKindEnum
    {
        Both,
        Preset,
        Speaker,
        PSPK,
        FPSPK,
    }
}
