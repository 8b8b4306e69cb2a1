namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that carries the discovery string of the device.
    /// </summary>
    public interface IDiscoveryStringAwareMessage
    {
        string DiscoveryString { get; }
    }
}
