/*
 * Gives MainBaseArea typed read helpers that decode a value from a parameters collection and unbox
 * it to one CLR type. Every helper goes through the two GetValue overloads at the bottom. These
 * cast the collection to IRCPReadParametersCollection and hand it to the area's own GetValue,
 * which decodes either the whole area or one subArea located by its start address within it. The
 * helpers add no conversion of their own. Each cast is an unboxing, so it only succeeds when the
 * area's DataType decoder returns exactly that type.
 */
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Audio.Common.Interfaces.RCP;

namespace DalroVio.Audio.Common.Flexa.Mezzo.Extensions
{
    public static class MainBaseAreaExtensions
    {
        /// <summary>
        /// Unboxing needs an exact match, so GetInt32 on a field whose decoder yields ushort throws
        /// InvalidCastException instead of widening. A null result, from a subArea that starts
        /// before the area, throws NullReferenceException in these value-type helpers.
        /// </summary>
        public static bool GetBoolean(this MainBaseArea me, IRCPParametersCollection collection) => (bool)me.GetValue(collection);
        /// <summary>
        /// The subArea must start at or after this area; its bytes are taken at the offset between
        /// the two start addresses.
        /// </summary>
        public static bool GetBoolean(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (bool)me.GetValue(collection, subArea);

        public static byte GetByte(this MainBaseArea me, IRCPParametersCollection collection) => (byte)me.GetValue(collection);
        public static byte GetByte(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (byte)me.GetValue(collection, subArea);

        public static double GetDouble(this MainBaseArea me, IRCPParametersCollection collection) => (double)me.GetValue(collection);
        public static double GetDouble(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (double)me.GetValue(collection, subArea);

        public static short GetInt16(this MainBaseArea me, IRCPParametersCollection collection) => (short)me.GetValue(collection);
        public static short GetInt16(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (short)me.GetValue(collection, subArea);

        public static int GetInt32(this MainBaseArea me, IRCPParametersCollection collection) => (int)me.GetValue(collection);
        public static int GetInt32(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (int)me.GetValue(collection, subArea);

        public static long GetInt64(this MainBaseArea me, IRCPParametersCollection collection) => (long)me.GetValue(collection);
        public static long GetInt64(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (long)me.GetValue(collection, subArea);

        /// <summary>
        /// The IPAddress decoder returns the raw byte array when fewer than four bytes are present,
        /// so this cast throws InvalidCastException for such short data. The PhysicalAddress pair
        /// behaves the same below six bytes.
        /// </summary>
        public static IPAddress GetIPAddress(this MainBaseArea me, IRCPParametersCollection collection) => (IPAddress)me.GetValue(collection);
        public static IPAddress GetIPAddress(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (IPAddress)me.GetValue(collection, subArea);

        public static PhysicalAddress GetPhysicalAddress(this MainBaseArea me, IRCPParametersCollection collection) => (PhysicalAddress)me.GetValue(collection);
        public static PhysicalAddress GetPhysicalAddress(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (PhysicalAddress)me.GetValue(collection, subArea);

        public static sbyte GetSByte(this MainBaseArea me, IRCPParametersCollection collection) => (sbyte)me.GetValue(collection);
        public static sbyte GetSByte(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (sbyte)me.GetValue(collection, subArea);

        public static float GetSingle(this MainBaseArea me, IRCPParametersCollection collection) => (float)me.GetValue(collection);
        public static float GetSingle(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (float)me.GetValue(collection, subArea);

        /// <summary>
        /// Unlike the other helpers, this uses as. A non-string result, or a null from an
        /// out-of-range subArea, yields null instead of throwing.
        /// </summary>
        public static string GetString(this MainBaseArea me, IRCPParametersCollection collection) => me.GetValue(collection) as string;
        public static string GetString(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => me.GetValue(collection, subArea) as string;

        public static ushort GetUInt16(this MainBaseArea me, IRCPParametersCollection collection) => (ushort)me.GetValue(collection);
        public static ushort GetUInt16(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (ushort)me.GetValue(collection, subArea);

        public static uint GetUInt32(this MainBaseArea me, IRCPParametersCollection collection) => (uint)me.GetValue(collection);
        public static uint GetUInt32(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (uint)me.GetValue(collection, subArea);

        public static ulong GetUInt64(this MainBaseArea me, IRCPParametersCollection collection) => (ulong)me.GetValue(collection);
        public static ulong GetUInt64(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => (ulong)me.GetValue(collection, subArea);

        /// <summary>
        /// The explicit cast throws InvalidCastException when the collection does not implement
        /// IRCPReadParametersCollection; the subArea overload below fails the same way.
        /// </summary>
        public static object GetValue(this MainBaseArea me, IRCPParametersCollection collection) => me.GetValue((IRCPReadParametersCollection)collection);
        public static object GetValue(this MainBaseArea me, IRCPParametersCollection collection, MainBaseArea subArea) => me.GetValue((IRCPReadParametersCollection)collection, subArea);
    }
}
