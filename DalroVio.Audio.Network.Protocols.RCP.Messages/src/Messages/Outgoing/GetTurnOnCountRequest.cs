/*
 * Builds the 'A' request with no payload, at priority 6 with 3 retries.
 */
namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetTurnOnCountRequest : RCRequestMessage
{
	public GetTurnOnCountRequest(string destinationId) : base(destinationId, (byte)'A', 6, 3) { }
}
