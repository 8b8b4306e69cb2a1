/*
 * Builds the 'I' request with no payload, at priority 2 with 3 retries and a shorter 100 ms
 * timeout.
 */
using System;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetInformationRequest : RCRequestMessage
{
	public override TimeSpan Timeout
	{
		get { return TimeSpan.FromMilliseconds(100); }
	}

	public GetInformationRequest(string destinationId) : base(destinationId, (byte)'I', 2, 3) { }
}
