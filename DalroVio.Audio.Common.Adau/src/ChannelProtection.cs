namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Protection bits of an output channel as the device reports them; 0 means no protection is
    /// active. The sources name no single bit.
    /// </summary>
    public enum ChannelProtection : byte
    {
    }
}
