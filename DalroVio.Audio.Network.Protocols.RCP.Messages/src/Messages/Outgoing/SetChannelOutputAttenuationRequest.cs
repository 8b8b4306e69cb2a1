/*
 * Builds the 'v' request at priority 3 with 3 retries. The channel goes through
 * WriteAsHexASCIINibble, while the attenuation goes through the full-byte WriteAsHexASCII.
 * GetPayloadString formats the two fields the same two different ways, so the log follows the wire
 * layout.
 */
using DalroVio.Extensions;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class SetChannelOutputAttenuationRequest : RCRequestMessage
{
	private readonly ChannelIdentifier m_Channel;
	private readonly byte m_OutputAttenuation;

	public ChannelIdentifier Channel
	{
		get { return m_Channel; }
	}

	public byte OutputAttenuation
	{
		get { return m_OutputAttenuation; }
	}

	public SetChannelOutputAttenuationRequest(string destinationId, ChannelIdentifier channel, byte outputAttenuation) : base(destinationId, (byte)'v', 3, 3)
	{
		m_Channel = channel;
		m_OutputAttenuation = outputAttenuation;
	}

	protected override void EncodePayload(Stream stream)
	{
		stream.WriteAsHexASCIINibble((byte)m_Channel);
		stream.WriteAsHexASCII(m_OutputAttenuation);
	}

	protected override string GetPayloadString()
	{
		return ((byte)m_Channel).ToHexString(1)
			   + m_OutputAttenuation.ToHexString();
	}
}
