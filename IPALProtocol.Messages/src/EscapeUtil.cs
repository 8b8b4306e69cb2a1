using System.IO;

namespace IPALProtocol
{
    /// <summary>
    /// Class that manages escape/unescape
    /// </summary>
    internal class EscapeUtil
    {
        /// <summary>
        /// Return the escaped version of a buffer
        /// Doesn't escape Ack, Nack Inv, Oor
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static byte[] GetEscapedBuffer(byte[] buffer)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                for (int k = 0; k < buffer.Length; k++)
                {
                    if (IsReserved(buffer[k]))
                    {
                        ms.WriteByte(Constants.ESCAPE);
                        ms.WriteByte((byte)(Constants.ESCAPEOFF + buffer[k]));

                    }
                    else
                        ms.WriteByte(buffer[k]);
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Leaves the first and last bytes as they are so that the STX and ETX delimiters survive;
        /// every reserved byte between them is escaped.
        /// </summary>
        public static byte[] GetEscapedFrame(byte[] buffer)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                for (int k = 0; k < buffer.Length; k++)
                {
                    if (k == 0 || k == buffer.Length - 1 || !IsReserved(buffer[k]))
                        ms.WriteByte(buffer[k]);
                    else
                    {
                        ms.WriteByte(Constants.ESCAPE);
                        ms.WriteByte((byte)(Constants.ESCAPEOFF + buffer[k]));

                    }
                }

                return ms.ToArray();
            }
        }


        /// <summary>
        /// is a reserved byte?
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsReserved(byte b)
        {
            return ((b == Constants.STX) ||
                   (b == Constants.ETX) ||
                   (b == Constants.ESCAPE) ||
                   (b == Constants.START_DEBUG) ||
                   (b == Constants.END_DEBUG));
        }

        /// <summary>
        /// Return the unescaped version of the buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static byte[] GetUnescapedBuffer(byte[] buffer, int offset, int count)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                for (int k = offset; k < (offset+count); k++)
                {
                    if (buffer[k] == Constants.ESCAPE)
                    {
                        //
                        //from the quick start guide
                        //If the PC sends the escape sequence
                        //ending with the Escape sequence as last
                        //byte of the packet, such packet is
                        //discarded (no replay is sent to
                        //the PC).
                        //This is done without noticing any error

                        if (k != (offset + count - 1))
                        {
                            k++;
                            // 0x43 minus 0x40 gives back 0x03.
                            ms.WriteByte((byte)(buffer[k] - Constants.ESCAPEOFF));
                        }
                        else
                            ms.WriteByte(buffer[k]);
                    }
                    else
                        ms.WriteByte(buffer[k]);
                }

                return ms.ToArray();
            }
        }
    }
}
