/*
 * Builds the 'B' request, at priority 9 with 3 retries, whose only payload is the Period byte
 * passed to WriteAsHexASCII. It keeps the same 1000 ms timeout as the base class.
 */
using DalroVio.Extensions;
using System;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class GetAverageTemperatureRequest : RCRequestMessage
{
	private readonly byte m_Period;

	public byte Period
	{
		get { return m_Period; }
	}

	public override TimeSpan Timeout
	{
		get { return TimeSpan.FromMilliseconds(1000); }
	}

	public GetAverageTemperatureRequest(string destinationId, byte period) : base(destinationId, (byte)'B', 9, 3)
	{
		m_Period = period;
	}

	protected override void EncodePayload(Stream stream)
	{
		stream.WriteAsHexASCII(m_Period);
	}

	/// <summary>
	/// Mirrors EncodePayload, so the logged string shows the same Period byte that is sent.
	/// </summary>
	protected override string GetPayloadString()
	{
		return m_Period.ToHexString();
	}
}
