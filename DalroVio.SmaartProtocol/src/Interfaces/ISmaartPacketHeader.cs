namespace DalroVio.SmaartProtocol.Interfaces
{
    /// <summary>
    /// First part of every packet on a Smaart socket: the protocol's signature and the number of
    /// bytes that follow.
    /// </summary>
    public interface ISmaartPacketHeader : ISapiMessage
    {
        uint Signature { get; }

        int PacketSize { get; set; }
    }
}
