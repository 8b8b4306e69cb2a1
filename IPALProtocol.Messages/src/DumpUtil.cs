/*
 * Formats bytes as two-digit uppercase hex for console dumps, with a space after each byte; for
 * example, {0x02, 0x1B} gives "02 1B ".
 */
using System;

namespace IPALProtocol
{
    /// <summary>
    /// Console dump utils
    /// </summary>
    public class DumpUtil
    {
       

        /// <summary>
        /// Dumps only buffer[offset] through buffer[offset+count-1]; a count of 0 gives an empty
        /// string.
        /// </summary>
        public static string  DumpHex(byte[] buffer,int offset, int count)
        {
            string disp = "";

            for (int k = offset; k < offset+count; k++)
            {
                disp += buffer[k].ToString("X2") + " ";
            }
            return disp;
        }


        public static string DumpHex(byte[] data)
        {
            string disp = "";

            for (int k = 0; k < data.Length; k++)
            {
                disp += data[k].ToString("X2") + " ";
            }

            return disp;
        }
    }
}
