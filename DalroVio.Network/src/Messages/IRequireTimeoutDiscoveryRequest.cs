namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A discovery request that keeps its own timeout on every link kind.
    /// </summary>
    public interface IRequireTimeoutDiscoveryRequest
    {
    }
}
