namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// Input the device is playing, reported as one byte. The sources give no wire values: numbered in the order the callers first meet them.
    /// </summary>
    public enum CurrentInputPlayingEnum
    {
        None,
        Analog,
        BackupAnalog,
        BackupMute,
        DigitalA,
        DigitalB,
        XLR,
        DigitalLeftAES3,
        DigitalRightAES3,
    }
}
