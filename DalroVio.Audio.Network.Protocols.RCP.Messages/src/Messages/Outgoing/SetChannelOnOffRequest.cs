/*
 * Builds the 'c' request at priority 3 with 3 retries. The channel identifier and then the on flag
 * are each written through WriteAsHexASCIINibble.
 */
using DalroVio.Extensions;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class SetChannelOnOffRequest : RCRequestMessage
{
	private readonly ChannelIdentifier m_Channel;
	private readonly bool m_SetOn;

	public ChannelIdentifier Channel
	{
		get { return m_Channel; }
	}

	public bool SetOn
	{
		get { return m_SetOn; }
	}

	public SetChannelOnOffRequest(string destinationId, ChannelIdentifier channel, bool on) : base(destinationId, (byte)'c', 3, 3)
	{
		m_Channel = channel;
		m_SetOn = on;
	}

	protected override void EncodePayload(Stream stream)
	{
		stream.WriteAsHexASCIINibble((byte)m_Channel);
		stream.WriteAsHexASCIINibble(m_SetOn);
	}

	/// <summary>
	/// Mirrors EncodePayload field by field, so ToString shows the channel and then the on flag, in
	/// the order they are sent.
	/// </summary>
	protected override string GetPayloadString()
	{
		return ((byte)m_Channel).ToHexString(1)
			   + m_SetOn.ToHexString(1);
	}
}
