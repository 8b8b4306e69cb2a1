namespace DalroVio.Audio.Common.QuattroCanaliNonDSP
{
    /// <summary>
    /// Addressing mode of the device, sent to it as one byte in the network settings block.
    /// Automatic is the name the settings view uses for Dhcp.
    /// </summary>
    public enum NetworkMode : byte
    {
        Static = 0,
        Dhcp = 1,
        Automatic = Dhcp
    }
}
