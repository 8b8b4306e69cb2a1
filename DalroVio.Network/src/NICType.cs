namespace DalroVio.Network
{
    /// <summary>
    /// Kind of interface a NICDetails describes.
    /// </summary>
    public enum NICType
    {
        Unknown = 0,
        UDP = 1,
        Ethernet = 2,
        Serial = 3
    }
}
