/*
 * Holds the byte-level helpers shared by the message classes: series detection on raw frames, the
 * XOR checksum, escaping of reserved bytes, and readers for hex-ASCII text or raw binary. Every
 * reader returns how many bytes it consumed, so the caller can advance its index. Encode computes
 * the checksum before escaping, and VerifyChecksum unescapes before recomputing it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace DalroVio.Audio.Network.Protocols.RCP;

public static class Utilities
{
	private static readonly byte[] DSP4_SERIES_MAGICNUMBER = { 68, 52, 65 };
	private static readonly byte[] QUATTROCANALINONDSP_SERIES_MAGICNUMBER = { 81, 67, 65 };
	private static readonly byte[] MEZZO_SERIES_MAGICNUMBER = { 77, 90, 79 };
	private const byte K_SERIES_OLD_RELEVANT_BYTE = 75;
	private const byte K_SERIES_RELEVANT_BYTE = 88;
	private const byte IPAL_SERIES_RELEVANT_BYTE = 73;
	private const byte DCELL_SERIES_RELEVANT_BYTE = 68;

	private const byte DSP4_SERIES_RELEVANT_WORD = 1;
	private const byte QUATTROCANALINONDSP_SERIES_RELEVANT_WORD = 1;
	private const byte MEZZO_SERIES_PROTOCOLID = 1;
	/// <summary>
	/// True only when no other series test matches. Up to five bytes after startIndex are copied
	/// into a, and the rest stay 0 when length is short; for example, length 3 leaves a[2..4] at 0.
	/// The fixed count of 5 always passes the count checks. buffer[startIndex + 4], which is also
	/// a[3], is read regardless of length.
	/// </summary>
	public static bool IsQDSeriesData(byte[] buffer, int startIndex, int length)
	{
		var a = new byte[5];
		for (var i = 0; i < Math.Min(5, length - 1); i++)
			a[i] = buffer[startIndex + 1 + i];
		return !(IsKSeriesData(buffer[startIndex + 4])
				 || IsIPALSeriesData(buffer[startIndex + 4])
				 || IsAdauSeriesData(buffer[startIndex + 4])
				 || IsDSP4SeriesData(a, 0, 5)
				 || IsQuattroCanaliNonDSPSeriesData(a, 0, 5)
				 || IsMezzoSeriesData(a, 0, 5));
	}

	/// <summary>
	/// True only when count is at least 5, the first three bytes match the magic number and the
	/// fourth byte is 1. The fifth byte is never read.
	/// </summary>
	public static bool IsDSP4SeriesData(byte[] buffer, int start, int count)
	{
		if (count < 5)
		{
			return false;
		}

		if (buffer[start] != DSP4_SERIES_MAGICNUMBER[0] || buffer[start + 1] != DSP4_SERIES_MAGICNUMBER[1] || buffer[start + 2] != DSP4_SERIES_MAGICNUMBER[2])
		{
			return false;
		}

		if (buffer[start + 3] != DSP4_SERIES_RELEVANT_WORD)
		{
			return false;
		}

		return true;
	}

	public static bool IsKSeriesData(byte relevantByte)
	{
		return relevantByte == K_SERIES_RELEVANT_BYTE || relevantByte == K_SERIES_OLD_RELEVANT_BYTE;
	}

	public static bool IsIPALSeriesData(byte relevantByte)
	{
		return relevantByte == IPAL_SERIES_RELEVANT_BYTE;
	}

	public static bool IsAdauSeriesData(byte relevantByte)
	{
		return relevantByte == DCELL_SERIES_RELEVANT_BYTE;
	}

	/// <summary>
	/// Same test as IsDSP4SeriesData, but against this series' own magic number.
	/// </summary>
	public static bool IsQuattroCanaliNonDSPSeriesData(byte[] buffer, int start, int count)
	{
		if (count < 5)
		{
			return false;
		}

		if (buffer[start] != QUATTROCANALINONDSP_SERIES_MAGICNUMBER[0] || buffer[start + 1] != QUATTROCANALINONDSP_SERIES_MAGICNUMBER[1] || buffer[start + 2] != QUATTROCANALINONDSP_SERIES_MAGICNUMBER[2])
		{
			return false;
		}

		if (buffer[start + 3] != QUATTROCANALINONDSP_SERIES_RELEVANT_WORD)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Same test as IsDSP4SeriesData, but against this series' own magic number.
	/// </summary>
	public static bool IsMezzoSeriesData(byte[] buffer, int start, int count)
	{
		if (count < 5)
		{
			return false;
		}

		if (buffer[start] != MEZZO_SERIES_MAGICNUMBER[0] || buffer[start + 1] != MEZZO_SERIES_MAGICNUMBER[1] || buffer[start + 2] != MEZZO_SERIES_MAGICNUMBER[2])
		{
			return false;
		}

		if (buffer[start + 3] != MEZZO_SERIES_PROTOCOLID)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// XORs count bytes starting at start. Results of 0, 2 and 3 are raised by 10, so the checksum
	/// is never 0 or one of the frame's start and end bytes. For example, bytes 2 and 1 XOR to 3
	/// and give 13.
	/// </summary>
	public static byte ComputeChecksum(byte[] buffer, int start, int count)
	{
		byte s = 0;
		var n = start + count;
		for (var i = start; i < n; i++)
			s ^= buffer[i];
		return s switch
		{
			0 or 2 or 3 => (byte)(s + 10),
			_ => s,
		};
	}

	/// <summary>
	/// Expects a whole frame, from the leading byte to the closing byte. The checksum is the
	/// second-to-last byte, reduced by 64 when the byte before it is 27, so a frame ending 27, 91,
	/// 3 yields 27. The frame without its last byte is unescaped, and every byte except the final
	/// one is checked.
	/// </summary>
	public static bool VerifyChecksum(byte[] buffer, int offset, int count)
	{
		var received = (byte)(buffer[offset + count - 2] - (buffer[offset + count - 3] == 27 ? 64 : 0));
		var unescapedBytes = GetUnescapedBuffer(buffer, offset, count - 1);
		return ComputeChecksum(unescapedBytes, 0, unescapedBytes.Length - 1) == received;
	}

	/// <summary>
	/// Each reserved byte becomes 27 followed by the byte plus 64, so 2 becomes 27, 66 and 27
	/// becomes 27, 91. The result is count bytes long plus one extra byte per reserved byte.
	/// </summary>
	public static byte[] GetEscapedBuffer(byte[] buffer, int offset, int count)
	{
		using (var escaped = new MemoryStream())
		{
			var n = offset + count;
			for (var i = offset; i < n; i++)
			{
				if (IsReserved(buffer[i]))
				{
					escaped.WriteByte(27);
					escaped.WriteByte((byte)(64 + buffer[i]));
				}
				else
					escaped.WriteByte(buffer[i]);
			}

			return escaped.ToArray();
		}
	}

	/// <summary>
	/// Reverses GetEscapedBuffer: a 27 and the byte after it become that byte minus 64. A 27 that
	/// is the last byte in the range is kept unchanged.
	/// </summary>
	public static byte[] GetUnescapedBuffer(byte[] buffer, int offset, int count)
	{
		using (var unescaped = new MemoryStream())
		{
			var n = offset + count;
			for (var i = offset; i < n; i++)
			{
				if (buffer[i] == 27)
				{
					if (i != n - 1)
					{
						i++;
						unescaped.WriteByte((byte)(buffer[i] - 64));
					}
					else
						unescaped.WriteByte(buffer[i]);
				}
				else
					unescaped.WriteByte(buffer[i]);
			}

			return unescaped.ToArray();
		}
	}

	/// <summary>
	/// Subtracts one for each 27 in the range, so 27, 66, 5 with count 3 gives 2.
	/// </summary>
	public static int GetUnescapedCount(byte[] buffer, int offset, int count)
	{
		var c = count;
		for (var i = offset; i < offset + count; i++)
		{
			if (buffer[i] == 27)
				c--;
		}

		return c;
	}

	/// <summary>
	/// Encode uses 2 and 3 to open and close frames, and 27 starts an escape. Any of these five
	/// values in a payload or checksum gets escaped.
	/// </summary>
	public static bool IsReserved(byte b)
	{
		return b is 2 or 3 or 27 or 123 or 125;
	}

	public static int ReadASCII(byte[] buffer, int offset, int count, out string result)
	{
		result = Encoding.ASCII.GetString(buffer, offset, count);
		return count;
	}

	/// <summary>
	/// Parses the two ASCII hex characters at offset. Convert accepts the 0x prefix when the base
	/// is 16, so "3F" gives 63.
	/// </summary>
	public static int ReadHexASCII(byte[] buffer, int offset, out byte result)
	{
		result = Convert.ToByte("0x" + Encoding.ASCII.GetString(buffer, offset, 2), 16);
		return 2;
	}

	/// <summary>
	/// Reads the same two characters as a signed value, so "FF" gives -1.
	/// </summary>
	public static int ReadHexASCII(byte[] buffer, int offset, out sbyte result)
	{
		result = Convert.ToSByte("0x" + Encoding.ASCII.GetString(buffer, offset, 2), 16);
		return 2;
	}

	public static int ReadHexASCIINibble(byte[] buffer, int offset, out byte result)
	{
		result = Convert.ToByte("0x" + ((char)buffer[offset]).ToString(), 16);
		return 1;
	}

	/// <summary>
	/// Reads four characters as a signed 16-bit value, so "FFFE" gives -2.
	/// </summary>
	public static int ReadHexASCII(byte[] buffer, int offset, out short result)
	{
		result = Convert.ToInt16("0x" + Encoding.ASCII.GetString(buffer, offset, 4), 16);
		return 4;
	}

	public static int ReadHexASCII(byte[] buffer, int offset, out ushort result)
	{
		result = Convert.ToUInt16("0x" + Encoding.ASCII.GetString(buffer, offset, 4), 16);
		return 4;
	}

	public static int ReadHexASCII(byte[] buffer, int offset, int count, out int result)
	{
		result = Convert.ToInt32("0x" + Encoding.ASCII.GetString(buffer, offset, count), 16);
		return count;
	}

	public static int ReadHexASCII(byte[] buffer, int offset, int count, out uint result)
	{
		result = Convert.ToUInt32("0x" + Encoding.ASCII.GetString(buffer, offset, count), 16);
		return count;
	}

	public static int ReadHexASCII(byte[] buffer, int offset, out int result)
	{
		result = Convert.ToInt32("0x" + Encoding.ASCII.GetString(buffer, offset, 8), 16);
		return 8;
	}

	public static int ReadBinary(byte[] buffer, int offset, out short result)
	{
		result = BitConverter.ToInt16(buffer, offset);
		return 2;
	}

	public static int ReadBinary(byte[] buffer, int offset, out byte result)
	{
		result = buffer[offset];
		return 1;
	}

	public static int ReadBinary(byte[] buffer, int offset, out ushort result)
	{
		result = BitConverter.ToUInt16(buffer, offset);
		return 2;
	}

	/// <summary>
	/// Reads four bytes with BitConverter in host order, then swaps them with NetworkToHostOrder.
	/// On a little-endian host, buffer bytes b0, b1, b2, b3 come out as address bytes b3, b2, b1,
	/// b0.
	/// </summary>
	public static int ReadBinary(byte[] buffer, int offset, out IPAddress result)
	{
		ReadBinary(buffer, offset, out int address);
		address = IPAddress.NetworkToHostOrder(address);
		result = new IPAddress(BitConverter.GetBytes(address));
		return 4;
	}

	public static int ReadBinary(byte[] buffer, int offset, out PhysicalAddress result)
	{
		var raw = new byte[6];
		Buffer.BlockCopy(buffer, offset, raw, 0, raw.Length);
		result = new PhysicalAddress(raw);
		return raw.Length;
	}

	public static int ReadBinary(byte[] buffer, int offset, out int result)
	{
		result = BitConverter.ToInt32(buffer, offset);
		return 4;
	}

	/// <summary>
	/// True only when every bit of mask is set, so value 0x05 with mask 0x06 gives false.
	/// </summary>
	public static bool ConvertToBoolean(byte value, byte mask)
	{
		return (value & mask) == mask;
	}
	/// <summary>
	/// Keeps only the two low bits, so 0x0E maps to 2.
	/// </summary>
	public static ProtectionType ConvertToProtectionType(byte value)
	{
		return unchecked((ProtectionType)(byte)(value & 3));
	}
}
