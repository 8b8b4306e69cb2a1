/*
 * Byte-level framing helpers. Escaping replaces each reserved byte with 0x1B followed by that byte
 * plus 0x40, unescaping reverses this, and a checksum helper produces a byte that avoids 0x00,
 * 0x02 and 0x03.
 */
using System.IO;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP
{
    internal class Utilities
    {
        /// <summary>
        /// Escapes every byte, including the first and last. For example, 0x02 becomes 0x1B 0x42
        /// and 0x7B becomes 0x1B 0xBB.
        /// </summary>
        public static byte[] GetEscapedBuffer(byte[] buffer)
        {
            using (var ms = new MemoryStream())
            {
                var resultBuffer = buffer;

                for (var i = 0; i < resultBuffer.Length; i++)
                {
                    var b = resultBuffer[i];
                    if (IsReserved(b))
                    {
                        ms.WriteByte(0x1B);
                        ms.WriteByte((byte)(0x40 + b));
                    }
                    else
                    {
                        ms.WriteByte(b);
                    }
                }
                resultBuffer = ms.ToArray();
                return resultBuffer;
            }
        }

        /// <summary>
        /// Escapes like GetEscapedBuffer but copies the first and last byte unchanged, so frame
        /// delimiters survive. For example, [0x02, 0x03, 0x03] becomes [0x02, 0x1B, 0x43, 0x03].
        /// </summary>
        public static byte[] GetEscapedFrame(byte[] buffer)
        {
            using (var ms = new MemoryStream())
            {
                for (var i = 0; i < buffer.Length; i++)
                {
                    if (i != 0 && i != buffer.Length - 1 &&
                        IsReserved(buffer[i]))
                    {
                        ms.WriteByte(0x1B);
                        ms.WriteByte((byte)(0x40 + buffer[i]));
                    }
                    else
                    {
                        ms.WriteByte(buffer[i]);
                    }
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The five bytes that must not appear unescaped inside a frame.
        /// </summary>
        public static bool IsReserved(byte b)
        {
            return b == 0x02 || b == 0x03 ||
                    b == 0x1B || b == 0x7B ||
                    b == 0x7D;
        }

        /// <summary>
        /// Works only on the range from offset to offset + count. Each 0x1B takes the next byte and
        /// subtracts 0x40, so 0x1B 0x42 gives 0x02.
        /// </summary>
        public static byte[] GetUnescapedBuffer(byte[] buffer, int offset, int count)
        {
            using (var ms = new MemoryStream())
            {
                var lastIndex = offset + count;
                for (var i = offset; i < lastIndex; i++)
                {
                    if (buffer[i] == 0x1B)
                    {
                        // A 0x1B in the last position has no partner, so it is copied as it is.
                        if (i != lastIndex - 1)
                        {
                            i++;
                            ms.WriteByte((byte)(buffer[i] - 0x40));
                        }
                        else
                        {
                            ms.WriteByte(buffer[i]);
                        }
                    }
                    else
                    {
                        ms.WriteByte(buffer[i]);
                    }
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Checksum is the XOR of the first length bytes. Results 0x00, 0x02 and 0x03 get 10 added
        /// (0x02 becomes 0x0C) so the checksum never equals a delimiter byte.
        /// </summary>
        public static byte ComputeChecksum(byte[] buffer, int length)
        {
            // For example, bytes 0x05 and 0x05 XOR to 0x00, which becomes 0x0A, and 0x03 becomes
            // 0x0D. The length must not exceed buffer.Length.
            byte checksum = 0x00;
            for (var j = 0; j < length; j++)
            {
                checksum ^= buffer[j];
            }
            if (checksum == 0x00 || checksum == 0x02 || checksum == 0x03)
            {
                checksum += 10;
            }
            return checksum;
        }
    }
}
