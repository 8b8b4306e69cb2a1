using System;
using System.IO;

namespace DalroVio.Extensions;

/// <summary>
/// Writes and reads words with an optional swap of their byte order.
/// </summary>
public static class MemoryStreamExtension
{
	/// <summary>
	/// Writes the bytes of <paramref name="data"/>; with <paramref name="swap"/> in reverse order.
	/// </summary>
	public static void WriteEndianess(this MemoryStream stream, byte[] data, bool swap) {
		if (swap) {
			var reversed = (byte[])data.Clone();
			Array.Reverse(reversed);
			stream.Write(reversed, 0, reversed.Length);
		}
		else {
			stream.Write(data, 0, data.Length);
		}
	}

	/// <summary>
	/// Reads <paramref name="count"/> bytes into <paramref name="buffer"/> at <paramref name="offset"/>; with
	/// <paramref name="swap"/> they are stored in reverse order. Returns the number of bytes read.
	/// </summary>
	public static int ReadEndianess(this MemoryStream stream, byte[] buffer, int offset, int count, bool swap) {
		var read = stream.Read(buffer, offset, count);
		if (swap) {
			Array.Reverse(buffer, offset, read);
		}
		return read;
	}
}
