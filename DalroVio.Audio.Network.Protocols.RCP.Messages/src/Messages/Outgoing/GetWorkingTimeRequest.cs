/*
 * Builds the 'N' request with no payload, at priority 6 with 3 retries.
 */
namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetWorkingTimeRequest : RCRequestMessage
{
	public GetWorkingTimeRequest(string destinationId) : base(destinationId, (byte)'N', 6, 3) { }
}
