/*
 * Builds the 'U' request with no payload, at priority 9 with 3 retries.
 */
namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetLastEventRequest : RCRequestMessage
{
	public GetLastEventRequest(string destinationId) : base(destinationId, (byte)'U', 9, 3) { }
}
