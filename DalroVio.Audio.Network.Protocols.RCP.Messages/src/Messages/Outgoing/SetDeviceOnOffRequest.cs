/*
 * Builds the 'p' request at priority 3 with 3 retries. Its payload is just the on flag through
 * WriteAsHexASCIINibble, and GetPayloadString mirrors it for logging.
 */
using DalroVio.Extensions;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class SetDeviceOnOffRequest : RCRequestMessage
{
	private readonly bool m_SetOn;

	public bool SetOn
	{
		get { return m_SetOn; }
	}

	public SetDeviceOnOffRequest(string destinationId, bool on) : base(destinationId, (byte)'p', 3, 3)
	{
		m_SetOn = on;
	}

	protected override void EncodePayload(Stream stream)
	{
		stream.WriteAsHexASCIINibble(m_SetOn);
	}

	protected override string GetPayloadString()
	{
		return m_SetOn.ToHexString(1);
	}
}
