/*
 * Builds the 'f' request with no payload, at priority 3 with 3 retries.
 */
namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.QDSeries;

public sealed class ResetEEPROMRequest : RCRequestMessage
{
	public ResetEEPROMRequest(string destinationId) : base(destinationId, (byte)'f', 3, 3) { }
}
