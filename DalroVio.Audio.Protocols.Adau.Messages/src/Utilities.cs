/*
 * Byte helpers for the frame format. Each reserved byte (2, 3, 27, 123 or 125) is escaped as 27
 * followed by the byte plus 64. For example 2 becomes 27, 66, and unescaping subtracts 64 again.
 * The checksum is an XOR over the data with small results moved away from zero and the frame
 * markers.
 */
using System.IO;

namespace DalroVio.Audio.Protocols.Adau
{
    internal class Utilities
    {
        /// <summary>
        /// Escapes every byte, including the first and last, so it suits data that carries no frame
        /// markers.
        /// </summary>
        public static byte[] GetEscapedBuffer(byte[] buffer)
        {
            byte[] array;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                foreach (byte b in buffer)
                {
                    if (IsReserved(b))
                    {
                        memoryStream.WriteByte(27);
                        memoryStream.WriteByte((byte)(64U + b));
                    }
                    else
                    {
                        memoryStream.WriteByte(b);
                    }
                }

                array = memoryStream.ToArray();
            }

            return array;
        }

        /// <summary>
        /// Escapes all but the first and last bytes, so the start and end markers stay literal
        /// while any marker values inside the frame are escaped.
        /// </summary>
        public static byte[] GetEscapedFrame(byte[] buffer)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                for (int i = 0; i < buffer.Length; i++)
                {
                    if (i != 0 && i != buffer.Length - 1 && IsReserved(buffer[i]))
                    {
                        memoryStream.WriteByte(27);
                        memoryStream.WriteByte((byte)(64U + buffer[i]));
                    }
                    else
                    {
                        memoryStream.WriteByte(buffer[i]);
                    }
                }

                return memoryStream.ToArray();
            }
        }

        public static bool IsReserved(byte b)
        {
            // 125 plus 64 is 189, so every escaped value still fits in a byte.
            return b == 2 || b == 3 || b == 27 || b == 123 || b == 125;
        }

        /// <summary>
        /// Reverses the escaping within the given range: each 27 is dropped and the byte after it
        /// has 64 subtracted. For example 27, 123 gives 59.
        /// </summary>
        public static byte[] GetUnescapedBuffer(byte[] buffer, int offset, int count)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                int end = offset + count;
                for (int i = offset; i < end; i++)
                {
                    if (buffer[i] == 27)
                    {
                        if (i != end - 1)
                        {
                            i++;
                            memoryStream.WriteByte((byte)(buffer[i] - 64));
                        }
                        else
                        {
                            // A 27 in the last position has no following byte to decode and is
                            // copied as it is.
                            memoryStream.WriteByte(buffer[i]);
                        }
                    }
                    else
                    {
                        memoryStream.WriteByte(buffer[i]);
                    }
                }

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// XOR of the first length bytes; results of 0, 2 or 3 are raised by 10 so the checksum
        /// never equals zero or a frame marker. For example an XOR of 2 gives 12.
        /// </summary>
        public static byte ComputeChecksum(byte[] buffer, int length)
        {
            byte checksum = 0;
            for (int i = 0; i < length; i++)
                checksum ^= buffer[i];
            if (checksum == 0 || checksum == 2 || checksum == 3)
                checksum += 10;
            return checksum;
        }
    }
}
