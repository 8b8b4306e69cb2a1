/*
 * Turns values into eight ASCII hex characters. Each Convert overload gets the value's bytes, and
 * fillArray writes them with the first byte rightmost, so the text reads as a big-endian hex
 * number. Byte and enum values are widened to a two-byte short first.
 * ByteArrayToDataMap.decodeHexArray reads this layout back.
 */
using DalroVio.Entities;
using System;
using System.Text;

namespace IPALCommon.ProtocolData
{
    public class DataToByteArrayMap
    {
        private static readonly byte[] hexmap = { (byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7', (byte)'8', (byte)'9', (byte)'A', (byte)'B', (byte)'C', (byte)'D', (byte)'E', (byte)'F' };

        /// <summary>
        /// For example, 1.0f gives bytes {00, 00, 80, 3F} on a little-endian host and the text
        /// "3F800000". A byte 0x1A becomes {1A, 00} and is padded with '0' to "0000001A".
        /// </summary>
        protected static byte[] fillArray(byte[] data)
        {
            byte[] converted = new byte[8];
            int i;
            // Only the first four bytes fit the 8 characters.
            for (i = 0; i < data.Length && i < 4; i++)
            {
                converted[7 - (2 * i + 0)] = hexmap[(data[i] & 0x0f) >> 0];
                converted[7 - (2 * i + 1)] = hexmap[(data[i] & 0xf0) >> 4];
            }

            for (; i < 4; i++)
            {
                converted[7 - (2 * i + 0)] = hexmap[0];
                converted[7 - (2 * i + 1)] = hexmap[0];
            }

            return converted;
        }

        public static byte[] Convert(float value)
        {
            return fillArray(BitConverter.GetBytes(value));
        }

        public static byte[] Convert(byte value)
        {
            return fillArray(BitConverter.GetBytes((short)value));
        }

        /// <summary>
        /// The first encoded byte lands rightmost, so ASCII "AB" becomes "00004241".
        /// </summary>
        public static byte[] Convert(string value, Encoding encoder)
        {
            return fillArray(encoder.GetBytes(value));
        }

        public static byte[] Convert(ushort value)
        {
            return fillArray(BitConverter.GetBytes(value));
        }

        public static byte[] Convert(short value)
        {
            return fillArray(BitConverter.GetBytes(value));
        }

        public static byte[] Convert(uint value)
        {
            return fillArray(BitConverter.GetBytes(value));
        }

        public static byte[] Convert(int value)
        {
            return fillArray(BitConverter.GetBytes(value));
        }

        public static byte[] Convert(IPALParameters.ChannelReversedType value)
        {
            return fillArray(BitConverter.GetBytes((short)(byte)value));
        }

        public static byte[] Convert(IPALParameters.EnableDisableType value)
        {
            return fillArray(BitConverter.GetBytes((short)(byte)value));
        }

        public static byte[] Convert(IPALParameters.ChannelModeType value)
        {
            return fillArray(BitConverter.GetBytes((short)(byte)value));
        }

        public static byte[] Convert(IPALParameters.CrossOverFilterType value)
        {
            // Casting through byte keeps only the low eight bits of the ushort value. Every named
            // member is 0x04 or less, so it fits.
            return fillArray(BitConverter.GetBytes((short)(byte)(ushort)value));
        }

        public static byte[] Convert(IPALParameters.ParametricFilterType value)
        {
            return fillArray(BitConverter.GetBytes((short)(byte)(ushort)value));
        }
    }
}
