namespace DalroVio.Network.Abstraction
{
    /// <summary>
    /// Tells whether this computer can reach the device with its current network settings.
    /// </summary>
    public interface IProvideNetworkReachability
    {
        bool IsReachable { get; }
    }
}
