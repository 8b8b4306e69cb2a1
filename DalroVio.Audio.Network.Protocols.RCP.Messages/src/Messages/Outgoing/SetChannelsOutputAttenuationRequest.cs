/*
 * Builds the 'w' request at priority 3 with 3 retries, whose payload is each attenuation byte, in
 * the order given, through WriteAsHexASCII.
 */
using DalroVio.Extensions;
using System.Collections.ObjectModel;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class SetChannelsOutputAttenuationRequest : RCRequestMessage
{
	private readonly byte[] m_OutputAttenuations;

	public ReadOnlyCollection<byte> OutputAttenuations
	{
		get { return m_OutputAttenuations.AsReadOnly(); }
	}

	/// <summary>
	/// The params array is kept by reference. A call with no values sends an empty payload, and
	/// later changes to a caller-owned array change what gets encoded.
	/// </summary>
	public SetChannelsOutputAttenuationRequest(string destinationId, params byte[] outputAttenuations) : base(destinationId, (byte)'w', 3, 3)
	{
		m_OutputAttenuations = outputAttenuations;
	}

	protected override void EncodePayload(Stream stream)
	{
		foreach (var b in m_OutputAttenuations)
			stream.WriteAsHexASCII(b);
	}

	protected override string GetPayloadString()
	{
		var p = "";
		foreach (var b in m_OutputAttenuations)
			p += b.ToHexString();
		return p;
	}
}
