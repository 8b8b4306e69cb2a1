namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// Front panel key reported in the status block (one byte). The sources name no member and give no wire value; the device's numbers pass through unchanged.
    /// </summary>
    public enum KeyPressedEnum
    {
    }
}
