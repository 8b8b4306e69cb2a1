/*
 * Builds the 'd' request at priority 3 with 3 retries. It carries a channel, a wave seed and a
 * polarity, and each is cast to a byte and passed to WriteAsHexASCIINibble. Its 10 second timeout
 * is ten times the base default of one second.
 */
using DalroVio.Extensions;
using System;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.QDSeries;

public sealed class GetWaveSamplesRequest : RCRequestMessage
{
	private readonly ChannelIdentifier m_Channel;
	private readonly Polarity m_Polarity;
	private readonly WaveSeed m_Seed;

	public ChannelIdentifier Channel
	{
		get { return m_Channel; }
	}

	public WaveSeed Seed
	{
		get { return m_Seed; }
	}

	public Polarity Polarity
	{
		get { return m_Polarity; }
	}

	public override TimeSpan Timeout
	{
		get { return TimeSpan.FromSeconds(10); }
	}

	public GetWaveSamplesRequest(string destinationId, ChannelIdentifier channel, WaveSeed seed, Polarity polarity) : base(destinationId, (byte)'d', 3, 3)
	{
		m_Channel = channel;
		m_Seed = seed;
		m_Polarity = polarity;
	}

	protected override void EncodePayload(Stream stream)
	{
		// The order channel, seed, polarity is the order on the wire, and GetPayloadString repeats
		// it so the log matches.
		stream.WriteAsHexASCIINibble((byte)m_Channel);
		stream.WriteAsHexASCIINibble((byte)m_Seed);
		stream.WriteAsHexASCIINibble((byte)Polarity);
	}

	protected override string GetPayloadString()
	{
		return ((byte)m_Channel).ToHexString(1)
			   + ((byte)m_Seed).ToHexString(1)
			   + ((byte)m_Polarity).ToHexString(1);
	}
}
