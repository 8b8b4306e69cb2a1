/*
 * Builds the 'E' request at priority 9 with 3 retries. Its payload is the 16-bit event id passed
 * to WriteAsHexASCII, and GetPayloadString formats the same value for logging.
 */
using DalroVio.Extensions;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetEventRequest : RCRequestMessage
{
	private readonly ushort m_EventId;

	public ushort EventId
	{
		get { return m_EventId; }
	}

	public GetEventRequest(string destinationId, ushort eventId) : base(destinationId, (byte)'E', 9, 3)
	{
		m_EventId = eventId;
	}

	protected override void EncodePayload(Stream stream)
	{
		stream.WriteAsHexASCII(m_EventId);
	}

	protected override string GetPayloadString()
	{
		return m_EventId.ToHexString();
	}
}
