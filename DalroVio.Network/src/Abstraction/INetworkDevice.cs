namespace DalroVio.Network.Abstraction
{
    /// <summary>
    /// A device found on the network that is not a remote entity (for example a serial-to-Ethernet
    /// module).
    /// </summary>
    public interface INetworkDevice : IHaveIP, IHavePhysicalAddress, IProvideNetworkReachability
    {
    }
}
