/*
 * Builds the 'm' request at priority 3 with 3 retries. The channel identifier and then the mute
 * flag are each written through WriteAsHexASCIINibble.
 */
using DalroVio.Extensions;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class SetChannelMuteRequest : RCRequestMessage
{
	private readonly ChannelIdentifier m_Channel;
	private readonly bool m_Mute;

	public ChannelIdentifier Channel
	{
		get { return m_Channel; }
	}

	public bool Mute
	{
		get { return m_Mute; }
	}

	public SetChannelMuteRequest(string destinationId, ChannelIdentifier channel, bool mute) : base(destinationId, (byte)'m', 3, 3)
	{
		m_Channel = channel;
		m_Mute = mute;
	}

	protected override void EncodePayload(Stream stream)
	{
		stream.WriteAsHexASCIINibble((byte)m_Channel);
		stream.WriteAsHexASCIINibble(m_Mute);
	}

	/// <summary>
	/// Mirrors EncodePayload field by field, so ToString shows the channel and then the mute flag,
	/// in the order they are sent.
	/// </summary>
	protected override string GetPayloadString()
	{
		return ((byte)m_Channel).ToHexString(1)
			   + m_Mute.ToHexString(1);
	}
}
