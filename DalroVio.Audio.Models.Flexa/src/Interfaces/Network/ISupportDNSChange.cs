namespace DalroVio.Audio.Models.Flexa.Interfaces.Network
{
    /// <summary>
    /// Model capability: the DNS server of a network interface can be changed.
    /// </summary>
    public interface ISupportDNSChange
    {
    }
}
