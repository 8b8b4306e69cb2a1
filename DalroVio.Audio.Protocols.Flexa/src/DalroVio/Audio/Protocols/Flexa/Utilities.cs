/*
 * Provides byte stuffing and a checksum for framed messages. Each reserved byte is written as
 * ESCAPE followed by that byte plus ESCAPEOFF, and GetUnescapedBuffer reverses this by subtracting
 * ESCAPEOFF from the byte after an escape. GetEscapedBuffer escapes every byte, while
 * GetEscapedFrame leaves the first and last bytes raw.
 */
using System.IO;

namespace DalroVio.Audio.Protocols.Flexa
{
    public class Utilities
    {
        public static byte[] GetEscapedBuffer(byte[] buffer)
        {
            using (var stream = new MemoryStream())
            {
                foreach (var character in buffer)
                {
                    // Each reserved byte becomes two bytes, so the output is longer than the input
                    // by the number of reserved bytes.
                    if (IsReserved(character))
                    {
                        stream.WriteByte(Constants.ESCAPE);
                        // The addition is done as int and narrowed to byte, so a sum above 255
                        // wraps modulo 256.
                        stream.WriteByte((byte)(Constants.ESCAPEOFF + character));
                    }
                    else
                    {
                        stream.WriteByte(character);
                    }
                }

                return stream.ToArray();
            }
        }

        public static byte[] GetEscapedFrame(byte[] buffer)
        {
            using (var stream = new MemoryStream())
            {
                for (int i = 0; i < buffer.Length; i++)
                {
                    // The first and last bytes are written unescaped even when reserved. A buffer
                    // of one or two bytes is therefore copied unchanged.
                    if (i == 0 || i == buffer.Length - 1 || !IsReserved(buffer[i]))
                        stream.WriteByte(buffer[i]);
                    else
                    {
                        stream.WriteByte(Constants.ESCAPE);
                        stream.WriteByte((byte)(Constants.ESCAPEOFF + buffer[i]));
                    }
                }

                return stream.ToArray();
            }
        }

        public static bool IsReserved(byte b)
        {
            // ESCAPE is itself reserved, so an escape byte that occurs in the data is also stuffed
            // and cannot be misread on decoding.
            return b == Constants.STX || b == Constants.ETX || b == Constants.ESCAPE || b == Constants.START_DEBUG || b == Constants.END_DEBUG;
        }

        public static byte[] GetUnescapedBuffer(byte[] buffer, int offset, int count)
        {
            using (var stream = new MemoryStream())
            {
                // end is exclusive, and the caller must keep offset + count within the buffer, or
                // indexing throws.
                var end = offset + count;

                for (int i = offset; i < end; i++)
                {
                    if (buffer[i] == Constants.ESCAPE)
                    {
                        // An escape as the last byte of the slice has no byte after it, so it is
                        // copied as is.
                        if (i != end - 1)
                        {
                            i++;
                            // This skips the escape and restores the following byte, wrapping
                            // modulo 256 the same way the escaping side added.
                            stream.WriteByte((byte)(buffer[i] - Constants.ESCAPEOFF));
                        }
                        else
                        {
                            stream.WriteByte(buffer[i]);
                        }
                    }
                    else
                    {
                        stream.WriteByte(buffer[i]);
                    }
                }

                return stream.ToArray();
            }
        }

        /// <summary>
        /// XOR of the first length bytes. A result of 0, 0x40 or 0x21 is raised by 10 (to 0x0a,
        /// 0x4a or 0x2b), so the checksum never equals these values.
        /// </summary>
        public static byte ComputeChecksum(byte[] buffer, int length)
        {
            byte checksum = 0;
            // Only the first length bytes are XORed; a length of zero or less leaves checksum at
            // 0.
            for (int i = 0; i < length; i++)
            {
                checksum ^= buffer[i];
            }
            switch (checksum)
            {
                case 0: // 0
                case Constants.STX: // @
                case Constants.ETX: // !
                    checksum += 10; // change the result of the xor
                    break;
            }
            return checksum;
        }

    }
}
