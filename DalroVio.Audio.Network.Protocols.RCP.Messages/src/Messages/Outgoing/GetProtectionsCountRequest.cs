/*
 * Builds the 'P' request with no payload, at priority 6 with 3 retries.
 */
namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetProtectionsCountRequest : RCRequestMessage
{
	public GetProtectionsCountRequest(string destinationId) : base(destinationId, (byte)'P', 6, 3) { }
}
