namespace DalroVio.Audio
{
    /// <summary>
    /// Protection an amplifier channel is in: none, hardware or software.
    /// </summary>
    public enum ProtectionType
    {
        NoProtection,
        Hw,
        Sw,

        // DalroVio.Audio.Models.Ipal's IPAL names for NoProtection.
        Clear = NoProtection,
        None = NoProtection
    }
}
