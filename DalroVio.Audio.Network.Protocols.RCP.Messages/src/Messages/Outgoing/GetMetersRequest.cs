/*
 * Builds the 'L' request with no payload, at priority 6 and with no retries.
 */
namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetMetersRequest : RCRequestMessage
{
	public GetMetersRequest(string destinationId) : base(destinationId, (byte)'L', 6, 0) { }
}
