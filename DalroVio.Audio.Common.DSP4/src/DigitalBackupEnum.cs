namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// Digital backup setting, sent as a 32-bit integer. The sources name no member and give no wire value; the device's numbers pass through unchanged.
    /// </summary>
    public enum DigitalBackupEnum
    {
    }
}
