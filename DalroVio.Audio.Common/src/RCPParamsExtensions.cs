/*
 * Reads typed values out of the Data bytes of a read response and compares responses with their
 * requests. Every getter casts the collection to IRCPReadParametersCollection, so any other
 * collection type throws InvalidCastException. Each getter also has an overload with an out
 * nextOffset that adds the value's width to offset, which lets a caller decode a record field
 * after field. Multi-byte values go through BitConverter and so follow the machine's byte order.
 */
using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Extensions;
using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Common
{
    public static class RCPParamsExtensions
    {
        #region Versioning

        /// <summary>
        /// A response belongs to a request only when id, address and size are all equal; a
        /// different size alone makes it a mismatch.
        /// </summary>
        public static bool Matches(this BaseRCPParametersCollection response, BaseRCPParametersCollection request)
        {
            return (request.ID == response.ID &&
                    request.Address == response.Address &&
                    request.Size == response.Size);
        }

        /// <summary>
        /// The collection must be an RCPReadCRCParametersCollection or the cast throws; a response
        /// with no decoded CRC gives 0.
        /// </summary>
        public static ushort GetCRCValue(this BaseRCPParametersCollection collection)
        {
            var parameter = (RCPReadCRCParametersCollection) collection;
            return parameter.CRC;
        }

        #endregion

        #region IRCPParametersCollection

        /// <summary>
        /// nextOffset grows by the length of the returned array, not by count.
        /// </summary>
        public static byte[] GetBytes(this IRCPParametersCollection collection, int offset, int count, out int nextOffset)
        {
            var result = collection.GetBytes(offset, count);
            nextOffset = offset + result.Length;

            return result;
        }

        public static byte[] GetBytes(this IRCPParametersCollection collection, int offset, int count)
        {
            return ((IRCPReadParametersCollection) collection).Data.ToSubArray(offset, count);
        }

        public static byte[] GetBytes(this IRCPParametersCollection collection)
        {
            return ((IRCPReadParametersCollection) collection).Data;
        }

        /// <summary>
        /// Single-byte readers advance nextOffset by 1.
        /// </summary>
        public static byte GetByte(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 1;

            return collection.GetByte(offset);
        }

        public static byte GetByte(this IRCPParametersCollection collection, int offset = 0)
        {
            return ((IRCPReadParametersCollection) collection).Data[offset];
        }

        public static sbyte GetSByte(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 1;

            return collection.GetSByte(offset);
        }

        public static sbyte GetSByte(this IRCPParametersCollection collection, int offset = 0)
        {
            return (sbyte)((IRCPReadParametersCollection) collection).Data[offset];
        }

        public static bool GetBoolean(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 1;

            return collection.GetBoolean(offset);
        }

        public static bool GetBoolean(this IRCPParametersCollection collection, int offset = 0)
        {
            return ((IRCPReadParametersCollection) collection).Data[offset].ToBoolean();
        }

        /// <summary>
        /// Reading an Int16 at offset 4 takes bytes 4 and 5 and sets nextOffset to 6.
        /// </summary>
        public static short GetInt16(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 2;

            return collection.GetInt16(offset);
        }

        public static short GetInt16(this IRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToInt16(((IRCPReadParametersCollection) collection).Data, offset);
        }

        public static ushort GetUInt16(this IRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToUInt16(((IRCPReadParametersCollection) collection).Data, offset);
        }

        public static ushort GetUInt16(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 2;

            return collection.GetUInt16(offset);
        }

        /// <summary>
        /// Chaining works like this: GetInt32(0, out n) gives n = 4, then GetUInt16(n, out n) reads
        /// bytes 4 and 5 and gives n = 6.
        /// </summary>
        public static int GetInt32(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 4;

            return collection.GetInt32(offset);
        }

        public static int GetInt32(this IRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToInt32(((IRCPReadParametersCollection) collection).Data, offset);
        }

        public static uint GetUInt32(this IRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToUInt32(((IRCPReadParametersCollection) collection).Data, offset);
        }

        public static uint GetUInt32(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 4;

            return collection.GetUInt32(offset);
        }

        public static long GetInt64(this IRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToInt64(((IRCPReadParametersCollection) collection).Data, offset);
        }

        /// <summary>
        /// Eight-byte values advance nextOffset by 8.
        /// </summary>
        public static long GetInt64(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 8;

            return collection.GetInt64(offset);
        }

        public static ulong GetUInt64(this IRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToUInt64(((IRCPReadParametersCollection) collection).Data, offset);
        }

        public static ulong GetUInt64(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 8;

            return collection.GetUInt64(offset);
        }

        public static float GetSingle(this IRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToSingle(((IRCPReadParametersCollection) collection).Data, offset);
        }

        public static float GetSingle(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 4;

            return collection.GetSingle(offset);
        }

        public static double GetDouble(this IRCPParametersCollection collection, int offset = 0)
        {
            return BitConverter.ToDouble(((IRCPReadParametersCollection) collection).Data, offset);
        }

        public static double GetDouble(this IRCPParametersCollection collection, int offset, out int nextOffset)
        {
            nextOffset = offset + 8;
            return collection.GetDouble(offset);
        }

        /// <summary>
        /// count is clamped to the whole Data length, not to what lies past offset. With 8 bytes,
        /// count 20 at offset 0 reads 8 characters, but count 8 at offset 2 throws.
        /// </summary>
        public static string GetString(this IRCPParametersCollection collection, int count, int offset = 0)
        {
            var data = ((IRCPReadParametersCollection) collection).Data;
            count = Math.Min(count, data.Length);

            return Encoding.ASCII.GetString(data, offset, count);
        }

        public static string GetString(this IRCPParametersCollection collection, int count, int offset, out int nextOffset)
        {
            var result = collection.GetString(count, offset);

            // ASCII decoding gives one character per byte, so the string length equals the bytes
            // consumed.
            nextOffset = offset + result.Length;

            return result;
        }

        #endregion
    }

}
