/*
 * Converts raw data back into typed values. decodeHexArray turns ASCII hex text into bytes,
 * pairing characters from the last pair to the first. The CastTo overloads read one value, of the
 * type of their first argument, from the start of a byte array. The hex layout decodeHexArray
 * reads is the one DataToByteArrayMap.fillArray writes.
 */
using DalroVio.Entities;
using System;

namespace IPALCommon.ProtocolData
{
    public class ByteArrayToDataMap
    {
        /// <summary>
        /// Maps an ASCII hex digit, upper or lower case, to 0–15, and any other byte to 0xFF.
        /// </summary>
        private static byte hexValue(byte b)
        {
            switch (b)
            {
                case (byte)'0':
                case (byte)'1':
                case (byte)'2':
                case (byte)'3':
                case (byte)'4':
                case (byte)'5':
                case (byte)'6':
                case (byte)'7':
                case (byte)'8':
                case (byte)'9': return (byte)(b - (byte)'0');
                case (byte)'A':
                case (byte)'a': return 10;
                case (byte)'B':
                case (byte)'b': return 11;
                case (byte)'C':
                case (byte)'c': return 12;
                case (byte)'D':
                case (byte)'d': return 13;
                case (byte)'E':
                case (byte)'e': return 14;
                case (byte)'F':
                case (byte)'f': return 15;
            }
            return 0xFF;
        }

        /// <summary>
        /// Result[0] comes from the last two characters. For example, "3F800000" yields {00, 00,
        /// 80, 3F}, which BitConverter.ToSingle reads as 1.0 on a little-endian host. With an odd
        /// length the first character is skipped, and an empty array gives an empty result.
        /// </summary>
        protected static byte[] decodeHexArray(byte[] data)
        {
            int size = data.Length / 2;
            int msbLocationOffset;
            int lsbLocationOffset;

            byte[] result = new byte[size];

            for (int i = 0; i < result.Length; i++)
            {
                msbLocationOffset = data.Length - 1 - (2 * i) - 1;
                lsbLocationOffset = data.Length - 1 - (2 * i);
                // A non-hex high digit (0xFF) shifted left and cast to byte leaves that nibble as
                // F. A non-hex low digit turns the whole byte into 0xFF.
                result[i] = (byte)((hexValue(data[msbLocationOffset]) << 4) | hexValue(data[lsbLocationOffset]));
            }
            return result;
        }

        /// <summary>
        /// The result type follows the first argument's type, so CastTo(0f, bytes) returns a float.
        /// BitConverter reads from index 0 in host byte order and throws when fewer bytes than the
        /// type's size are present.
        /// </summary>
        public static float CastTo(float value, byte[] data)
        {
            return BitConverter.ToSingle(data, 0);
        }

        public static byte CastTo(byte value, byte[] data)
        {
            return data[0];
        }

        public static ushort CastTo(ushort value, byte[] data)
        {
            return BitConverter.ToUInt16(data, 0);
        }

        public static short CastTo(short value, byte[] data)
        {
            return BitConverter.ToInt16(data, 0);
        }

        public static uint CastTo(uint value, byte[] data)
        {
            return BitConverter.ToUInt32(data, 0);
        }

        public static int CastTo(int value, byte[] data)
        {
            return BitConverter.ToInt32(data, 0);
        }

        /// <summary>
        /// Only a zero first byte gives NotReversed; any other value, such as 0x02, gives Reversed.
        /// </summary>
        public static IPALParameters.ChannelReversedType CastTo(IPALParameters.ChannelReversedType value, byte[] data)
        {
            if (data[0] == 0x00)
                return IPALParameters.ChannelReversedType.NotReversed;

            return IPALParameters.ChannelReversedType.Reversed;
        }

        public static IPALParameters.EnableDisableType CastTo(IPALParameters.EnableDisableType value, byte[] data)
        {
            if (data[0] == 0x00)
                return IPALParameters.EnableDisableType.Disabled;

            return IPALParameters.EnableDisableType.Enabled;
        }

        public static IPALParameters.ChannelModeType CastTo(IPALParameters.ChannelModeType value, byte[] data)
        {
            if (data[0] == 0x00)
                return IPALParameters.ChannelModeType.Pressure;

            return IPALParameters.ChannelModeType.Speaker;
        }

        /// <summary>
        /// Only data[0] is read and cast as it is, so a byte with no named member, such as 0x07,
        /// still becomes a value of the enum.
        /// </summary>
        public static IPALParameters.CrossOverFilterType CastTo(IPALParameters.CrossOverFilterType value, byte[] data)
        {
            return (IPALParameters.CrossOverFilterType)data[0];
        }

        public static IPALParameters.ParametricFilterType CastTo(IPALParameters.ParametricFilterType value, byte[] data)
        {
            return (IPALParameters.ParametricFilterType)data[0];
        }
    }
}
