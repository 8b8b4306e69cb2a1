namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// Address mode of the device's network settings, sent as a 32-bit integer. The sources give no wire values: numbered in the order the callers first meet them; the UI's Static is the manual setting.
    /// </summary>
    public enum NetworkModeEnum
    {
        DhcpOrAutoIp,
        ManualSettings,
        Static = ManualSettings,
    }
}
