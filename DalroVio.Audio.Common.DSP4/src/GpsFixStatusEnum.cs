namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// GPS fix status reported in the status block (one byte). The sources name no member and give no wire value; the device's numbers pass through unchanged.
    /// </summary>
    public enum GpsFixStatusEnum
    {
    }
}
