/*
 * Builds the 'i' request at priority 3 with 3 retries, whose payload is the information text
 * written through WriteAsASCII.
 */
using System.IO;
using DalroVio.Extensions;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.QDSeries;

public sealed class SetInformationRequest : RCRequestMessage
{
	private readonly string m_Information;

	public string Information
	{
		get { return m_Information; }
	}

	public SetInformationRequest(string destinationId, string information) : base(destinationId, (byte)'i', 3, 3)
	{
		// The text is forced to exactly 50 characters: longer text is cut, shorter text is padded
		// with spaces, and a null argument throws on .Length.
		if (information.Length > 50)
			m_Information = information.Substring(0, 50);
		else if (information.Length < 50)
			m_Information = information.PadRight(50, ' ');
		else
			m_Information = information;
	}

	protected override void EncodePayload(Stream stream)
	{
		stream.WriteAsASCII(m_Information);
	}

	protected override string GetPayloadString()
	{
		return m_Information;
	}
}
