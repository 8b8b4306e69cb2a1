using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace DalroVio.Extensions
{
    /// <summary>
    /// Helpers that write primitive values to a stream as raw bytes or as ASCII hex text. Each
    /// Write method returns the number of bytes it put on the stream, so a caller can sum the
    /// results to get a frame length.
    /// </summary>
    public static class StreamExtensions
    {

        /// <summary>
        /// Reads all lines from the specified stream.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        /// <param name="encoding">
        /// The encoding of the text to read from the stream; <see cref="Encoding.UTF8"/> if not explicitly specified.
        /// </param>
        /// <returns>An <see cref="IEnumerable{T}"/> allowing enumeration of the text lines in the stream.</returns>
        public static IEnumerable<string> ReadStreamAllLines(this Stream stream, Encoding encoding = null)
        {
            // Disposing the reader also disposes the stream passed in, so the stream is unusable
            // once enumeration ends or is abandoned. Nothing here runs until the first MoveNext,
            // because this is an iterator.
            using (var reader = new StreamReader(stream, encoding ?? Encoding.UTF8))
            {
                string currentLine;
                // ReadLine strips the CR, LF or CRLF terminator and returns null only at end of
                // stream. A trailing newline therefore yields no extra empty line, while a blank
                // line in the middle yields an empty string.
                while ((currentLine = reader.ReadLine()) != null)
                {
                    // Lines are produced lazily, so the stream must stay open and positioned until
                    // the caller finishes enumerating.
                    yield return currentLine;
                }
            }
        }

        /// <summary>
        /// Returns the contents of a stream
        /// </summary>
        /// <param name="stream">The stream</param>
        public static byte[] ToArray(this Stream stream)
        {
            // The caller's position is always remembered so it can be restored, while a stream
            // already at zero needs no rewind.
            long? position = stream.Position;
            if (stream.Position != 0)
            {
                position = stream.Position;
                // Setting Position requires a seekable stream, and so does reading Length.
                stream.Position = 0;
            }
            // Convert.ToInt32 throws OverflowException for streams longer than int.MaxValue bytes,
            // so this only supports streams under 2 GiB.
            var bytes = new byte[Convert.ToInt32(stream.Length)];
            var offset = 0;
            int read;
            while (offset < bytes.Length && (read = stream.Read(bytes, offset, bytes.Length - offset)) > 0)
            {
                offset += read;
            }
            if (position != null)
            {
                // The caller's position is put back, so reading the contents does not move the
                // stream as seen from outside.
                stream.Position = position.Value;
            }
            return bytes;
        }

        /// <summary>
        /// Reads up to count bytes into buffer at offset, in the given byte order: when the stored
        /// order differs from the machine's, the bytes read are reversed.
        /// </summary>
        /// <returns>The number of bytes read.</returns>
        public static int ReadEndianess(this Stream stream, byte[] buffer, int offset, int count, bool bigEndian)
        {
            int read = stream.Read(buffer, offset, count);
            if (bigEndian == BitConverter.IsLittleEndian)
                Array.Reverse(buffer, offset, read);
            return read;
        }

        /// <summary>
        /// Writes a <see cref="byte"/> value to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="byte"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, byte value)
        {
            // A one-element array is allocated on every call. The return value is fixed at 1
            // because exactly one byte is written.
            stream.Write(new[]{ value }, 0, 1);
            return 1;
        }

        /// <summary>
        /// Writes a <see cref="short"/> value to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="short"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, short value)
        {
            // BitConverter uses the machine's byte order, which is little-endian on the usual .NET
            // targets. For example, 0x1234 is written as 34 12. Readers on the other end must use
            // the same order.
            var content = BitConverter.GetBytes(value);
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="ushort"/> value to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="ushort"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, ushort value)
        {
            // Always 2 bytes, in machine byte order, the same as the short overload.
            var content = BitConverter.GetBytes(value);
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes an <see cref="int"/> value to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="int"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, int value)
        {
            // Always 4 bytes, in machine byte order. For example, 1 is written as 01 00 00 00 on
            // little-endian hosts.
            var content = BitConverter.GetBytes(value);
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="string"/> value to the stream using the ASCII encoding.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="string"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, string value)
        {
            // ASCII encoding replaces every character above 0x7F with '?', so non-ASCII text is
            // lost rather than rejected.
            return Write(stream, value, Encoding.ASCII);
        }

        /// <summary>
        /// Writes a <see cref="string"/> value to the stream using the given encoding.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="string"/> value to write.</param>
        /// <param name="encoding">The encoding to use.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, string value, Encoding encoding)
        {
            // The byte count depends on the encoding, not on value.Length. For example, "é" is 2
            // bytes in UTF-8. A null value throws inside GetBytes.
            var content = encoding.GetBytes(value);
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="uint"/> value to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="uint"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, uint value)
        {
            // Always 4 bytes, in machine byte order.
            var content = BitConverter.GetBytes(value);
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="bool"/> value to the stream.
        /// <para>
        /// 1 for a <see langword="true"/> value,
        /// 0 for a <see langword="false"/> value.
        /// </para>
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="bool"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, bool value)
        {
            // This goes through the byte overload, so a flag always takes exactly one byte.
            return stream.Write(value.ToByte());
        }

        /// <summary>
        /// Writes a <see cref="float"/> value to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="float"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, float value)
        {
            // Always 4 bytes holding the IEEE 754 single-precision bits, in machine byte order.
            var content = BitConverter.GetBytes(value);
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="double"/> value to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="double"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, double value)
        {
            // Always 8 bytes holding the IEEE 754 double-precision bits, in machine byte order.
            var content = BitConverter.GetBytes(value);
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="byte"/> array to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="byte"/> array to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int Write(this Stream stream, byte[] value)
        {
            // The whole array is written. An empty array writes nothing and returns 0, and a null
            // array throws when Length is read.
            stream.Write(value, 0, value.Length);
            return value.Length;
        }

        /// <summary>
        /// Writes an ASCII <see cref="string"/> value to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="string"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsASCII(this Stream stream, string value)
        {
            // This behaves the same as the single-argument string Write overload: characters
            // outside ASCII become '?'.
            var content = Encoding.ASCII.GetBytes(value);
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="byte"/> value in ASCII hex form.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="byte"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsHexASCII(this Stream stream, byte value)
        {
            // The returned count is the number of hex characters produced by ToHexString, and each
            // character is one ASCII byte.
            var content = Encoding.ASCII.GetBytes(value.ToHexString());
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes an <see cref="int"/> value in ASCII hex form.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="int"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsHexASCII(this Stream stream, int value)
        {
            var content = Encoding.ASCII.GetBytes(value.ToHexString());
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes an <see cref="int"/> value in ASCII hex form with a specified number of characters.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="int"/> value to write.</param>
        /// <param name="count">The total number of characters.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsHexASCII(this Stream stream, int value, int count)
        {
            // count sets the number of hex characters passed to ToHexString, so the returned
            // length follows that count rather than the value's size.
            var content = Encoding.ASCII.GetBytes(value.ToHexString(count));
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="short"/> value in ASCII hex form.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="short"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsHexASCII(this Stream stream, short value)
        {
            var content = Encoding.ASCII.GetBytes(value.ToHexString());
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="ushort"/> value in ASCII hex form.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="ushort"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsHexASCII(this Stream stream, ushort value)
        {
            var content = Encoding.ASCII.GetBytes(value.ToHexString());
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="bool"/>leanean value in ASCII hex form.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="bool"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsHexASCII(this Stream stream, bool value)
        {
            var content = Encoding.ASCII.GetBytes(value.ToHexString());
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a <see cref="byte[]"/> value in ASCII hex form.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="byte[]"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsHexASCII(this Stream stream, byte[] value)
        {
            // The per-byte results are summed, so the return value is the total number of
            // characters written. An empty array writes nothing and returns 0.
            var count = 0;
            foreach (var item in value)
            {
                // Each byte is encoded on its own, so the output is the concatenation of the
                // per-byte hex texts, in array order.
                count += stream.WriteAsHexASCII(item);
            }
            return count;
        }

        /// <summary>
        /// Writes a nibble as <see cref="byte"/> value in ASCII hex form.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="byte"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsHexASCIINibble(this Stream stream, byte value)
        {
            // A width of one character is requested, so only a single hex digit is expected for
            // values below 0x10.
            var content = Encoding.ASCII.GetBytes(value.ToHexString(0x01));
            stream.Write(content, 0, content.Length);
            return content.Length;
        }

        /// <summary>
        /// Writes a nibble as <see cref="bool"/>leanean value in ASCII hex form.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <param name="value">The <see cref="bool"/> value to write.</param>
        /// <returns>The number of <see cref="byte"/>s written.</returns>
        public static int WriteAsHexASCIINibble(this Stream stream, bool value)
        {
            // This writes the character '1' or '0' directly as one ASCII byte, instead of going
            // through ToHexString.
            stream.WriteByte((byte)(value ? '1' : '0'));
            return 1;
        }
    }
}
