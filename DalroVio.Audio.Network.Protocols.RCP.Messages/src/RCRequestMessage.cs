/*
 * Frames every outgoing request. Encode writes byte 2, the two-character destination, the message
 * id and the subclass payload, then appends an XOR checksum. It escapes everything after the
 * leading byte and closes with byte 3. Subclasses pass the id, priority and retries through the
 * constructor and add their payload through EncodePayload and GetPayloadString.
 */
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Messages;
using System;
using System.IO;
using System.Text;

namespace DalroVio.Audio.Network.Protocols.RCP;

public abstract class RCRequestMessage : RequestMessage
{
	private readonly byte m_MessageId;

	public override string MessageId
	{
		get { return ((char)m_MessageId).ToString(); }
	}

	public override string ReferenceId
	{
		// For id 'S' and destination "01" this gives "S01". RCResponseMessage builds the same form
		// from its id and SourceId.
		get { return MessageId + DestinationId; }
	}

	public override System.TimeSpan Timeout
	{
		get { return System.TimeSpan.FromMilliseconds(1000); }
	}

	protected RCRequestMessage(string destinationId, byte messageId, int priority, int maxRetries) : base(destinationId, priority, maxRetries)
	{
		if (string.IsNullOrEmpty(destinationId) || destinationId.Length != 2)
			throw new ArgumentException("The destination identifier must be a string composed by 2 chars", "destinationId");
		m_MessageId = messageId;
	}

	public sealed override byte[] Encode()
	{
		using (var stream = new MemoryStream())
		{
			stream.WriteByte(2);
			var destinationId = Encoding.ASCII.GetBytes(DestinationId);
			stream.Write(destinationId, 0, destinationId.Length);
			stream.WriteByte(m_MessageId);
			EncodePayload(stream);
			var raw = stream.ToArray();
			// The checksum covers the unescaped bytes, including the leading 2, which matches what
			// VerifyChecksum recomputes.
			var checksum = Utilities.ComputeChecksum(raw, 0, raw.Length);
			stream.WriteByte(checksum);
			raw = stream.ToArray();
			var scaped = Utilities.GetEscapedBuffer(raw, 1, raw.Length - 1);
			// Escaping never makes the data shorter, so writing from position 1 replaces every old
			// byte before the closing 3 is appended.
			stream.Position = 1;
			stream.Write(scaped, 0, scaped.Length);
			stream.WriteByte(3);
			return stream.ToArray();
		}
	}

	protected virtual void EncodePayload(Stream stream)
	{
	}

	public override string ToString()
	{
		var p = GetPayloadString();
		return "{" + CreationTime.ToANSIString() + "} [STX|" + DestinationId + "|" + ((char)m_MessageId).ToString() + (string.IsNullOrEmpty(p) ? "" : "|" + p) + "|?|ETX]";
	}

	protected virtual string GetPayloadString()
	{
		return string.Empty;
	}
}
