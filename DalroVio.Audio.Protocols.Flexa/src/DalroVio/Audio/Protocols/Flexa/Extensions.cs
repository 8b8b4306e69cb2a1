/*
 * Reads typed values out of RCP parameter collections by casting the base type to a concrete
 * collection and decoding its byte buffer. Each getter casts to RCPReadParametersCollection, so
 * any other collection type throws InvalidCastException. Numeric getters use BitConverter, so
 * bytes are read in the machine's byte order starting at the given offset.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Extensions;
namespace DalroVio.Audio.Protocols.Flexa
{
    public static class Extensions
    {
        /// <summary>
        /// Casts both sides to GenericRCPParametersCollection&lt;ushort&gt;, so any other type
        /// throws. A response matches only when ID, Address and Size all equal the request's.
        /// </summary>
        public static bool Matches(this BaseRCPParametersCollection response, BaseRCPParametersCollection request)
        {
            var typedRequest = (GenericRCPParametersCollection<ushort>)request;
            var typedResponse = (GenericRCPParametersCollection<ushort>)response;
            return (typedRequest.ID == typedResponse.ID
                && typedRequest.Address == typedResponse.Address
                && typedRequest.Size == typedResponse.Size);
        }

        public static ushort GetCRCValue(this BaseRCPParametersCollection collection)
        {
            // Only works on RCPReadCRCParametersCollection; other collection types throw on the
            // cast.
            return ((RCPReadCRCParametersCollection)collection).CRC;
        }

        /// <summary>
        /// Returns count bytes starting at offset within Data.
        /// </summary>
        public static byte[] GetBytes(this BaseRCPParametersCollection collection, int offset, int count)
        {
            return ((RCPReadParametersCollection)collection).Data.ToSubArray(offset, count);
        }

        public static byte[] GetBytes(this BaseRCPParametersCollection collection)
        {
            return ((RCPReadParametersCollection)collection).Data;
        }

        public static byte GetByte(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return ((RCPReadParametersCollection)collection).Data[offset];
        }

        public static sbyte GetSByte(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return (sbyte)((RCPReadParametersCollection)collection).Data[offset];
        }

        public static bool GetBoolean(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return ((RCPReadParametersCollection)collection).Data[offset].ToBoolean();
        }

        public static short GetInt16(this BaseRCPParametersCollection collection, int offset = 0)
        {
            // Reads two bytes at offset; fewer than two bytes remaining makes BitConverter throw.
            return BitConverter.ToInt16(((RCPReadParametersCollection)collection).Data, offset);
        }

        public static ushort GetUInt16(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToUInt16(((RCPReadParametersCollection)collection).Data, offset);
        }

        public static int GetInt32(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToInt32(((RCPReadParametersCollection)collection).Data, offset);
        }

        public static uint GetUInt32(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToUInt32(((RCPReadParametersCollection)collection).Data, offset);
        }

        public static long GetInt64(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToInt64(((RCPReadParametersCollection)collection).Data, offset);
        }

        public static ulong GetUInt64(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToUInt64(((RCPReadParametersCollection)collection).Data, offset);
        }

        public static float GetSingle(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToSingle(((RCPReadParametersCollection)collection).Data, offset);
        }
        /// <summary>
        /// Reads eight bytes at offset.
        /// </summary>
        public static double GetDouble(this BaseRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToDouble(((RCPReadParametersCollection)collection).Data, offset);
        }

        /// <summary>
        /// Count is clamped to the bytes left after offset; e.g. 20 bytes, offset 5, count 30
        /// decodes 15 bytes as UTF-8.
        /// </summary>
        public static string GetString(this BaseRCPParametersCollection collection, int count, int offset = 0)
        {
            var bytes = ((RCPReadParametersCollection)collection).Data;
            return System.Text.Encoding.UTF8.GetString(bytes, offset, Math.Min(count, bytes.Length - offset));
        }
    }
}
