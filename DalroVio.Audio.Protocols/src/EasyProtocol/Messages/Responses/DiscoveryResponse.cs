namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Responses;

/// <summary>
/// The answer of a device to a discovery request; the handler reads its sender MAC.
/// </summary>
public class DiscoveryResponse : EasyIncomingMessage
{
    public DiscoveryResponse(byte[] buffer, int offset, int count) : base(6, buffer, offset, count)
    {
    }
}
