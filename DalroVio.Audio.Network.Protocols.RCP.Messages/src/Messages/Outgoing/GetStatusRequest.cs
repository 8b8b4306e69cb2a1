/*
 * Builds the 'S' request with no payload, at priority 6 with 3 retries.
 */
namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetStatusRequest : RCRequestMessage
{
	public GetStatusRequest(string destinationId) : base(destinationId, (byte)'S', 6, 3) { }
}
