/*
 * Decodes incoming frames for subclasses. OnDecode drops the first and last byte and unescapes the
 * rest. It then splits that into a two-character source id, a message id byte, the payload handed
 * to DecodePayload, and a trailing checksum byte that is stored but not compared here.
 */
using DalroVio.Extensions;
using DalroVio.Network.Messages;
using System;

namespace DalroVio.Audio.Network.Protocols.RCP;

public abstract class RCResponseMessage : ResponseMessage
{
	private byte m_MessageId;

	public override string MessageId
	{
		get { return ((char)m_MessageId).ToString(); }
	}

	public override string ReferenceId
	{
		get { return MessageId + SourceId; }
	}

	public byte Checksum
	{
		get;
		private set;
	}

	protected RCResponseMessage(int priority, byte[] buffer, int offset, int count) : base(priority, buffer, offset, count) { }

	protected override bool OnDecode(byte[] buffer, int offset, int count, out string sourceId)
	{
		try
		{
			var unescaped = Utilities.GetUnescapedBuffer(buffer, offset + 1, count - 2);
			Checksum = unescaped[unescaped.Length - 1];
			var i = 0;
			i += Utilities.ReadASCII(unescaped, i, 2, out sourceId);
			m_MessageId = unescaped[2];
			i++;
			// The 4 subtracted bytes are the source id, the message id and the checksum, so an
			// unescaped length of 10 leaves a 6-byte payload starting at index 3.
			var cnt = unescaped.Length - 4;
			var ok = DecodePayload(unescaped, i, cnt, out var decoded);
			if (IsValid & ok)
			{
				if (decoded > cnt)
					throw new InvalidOperationException("Too many bytes have been parsed [check " + GetType()?.ToString() + ".Decode(...)]");
			}

			return ok;
		}
		catch (Exception)
		{
			sourceId = "";
			return false;
		}
	}

	protected virtual bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
	{
		decodedCount = count;
		return true;
	}

	public override string ToString()
	{
		var p = IsValid ? GetPayloadString() : "INVALID";
		return "{" + CreationTime.ToANSIString() + "} [STX|" + SourceId + "|" + ((char)m_MessageId).ToString() + (string.IsNullOrEmpty(p) ? "" : "|" + p) + "|" + Checksum.ToHexString() + "|ETX]";
	}

	protected virtual string GetPayloadString()
	{
		return null;
	}
}
