/*
 * Builds the '?' request with no payload, at priority 9 and with no retries.
 */
namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.QDSeries;

public sealed class PingRequest : RCRequestMessage
{
	public PingRequest(string destinationId) : base(destinationId, (byte)'?', 9, 0) { }
}
