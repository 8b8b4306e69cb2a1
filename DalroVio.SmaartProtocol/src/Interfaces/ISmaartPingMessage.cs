namespace DalroVio.SmaartProtocol.Interfaces
{
    /// <summary>
    /// Discovery datagram of a Smaart protocol: its signature and a port.
    /// </summary>
    public interface ISmaartPingMessage : ISapiMessage
    {
        uint Signature { get; }

        uint Port { get; }
    }
}
