/*
 * Builds the 'T' request with no payload, at priority 6 with 3 retries.
 */
namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetVoltagesStatusRequest : RCRequestMessage
{
	public GetVoltagesStatusRequest(string destinationId) : base(destinationId, (byte)'T', 6, 3) { }
}
