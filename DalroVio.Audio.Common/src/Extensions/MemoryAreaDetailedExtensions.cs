/*
 * Provides typed readers for a memory area's value in an RCP parameter collection, plus a builder
 * for the matching write collection. Every typed getter goes through one of the two GetValue
 * overloads, which cast the collection to the read interface and hand it to the area's own
 * GetValue. The subArea variants pass the nested area along unchanged. GetWriteCollection works
 * the other way: the area turns a value into bytes, and the area and those bytes are wrapped
 * together. The class keeps no state between calls.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common.Interfaces.RCP;

namespace DalroVio.Audio.Common.Extensions
{
    /// <summary>
    /// Typed shortcuts over GetValue; each unboxes with an exact cast, so the stored type must
    /// match or InvalidCastException is thrown.
    /// </summary>
    public static class MemoryAreaDetailedExtensions
    {
        public static bool GetBoolean(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // This is an unboxing cast, so a null value throws NullReferenceException rather than
            // returning false.
            return (bool)me.GetValue(collection);
        }

        public static bool GetBoolean(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            // The subArea is forwarded as-is to the two-argument GetValue overload; every subArea
            // getter below follows the same path.
            return (bool)me.GetValue(collection, subArea);
        }

        public static Byte GetByte(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // Unboxing does not convert, so a boxed int holding 5 fails here even though 5 fits in
            // a byte.
            return (byte)me.GetValue(collection);
        }

        public static Byte GetByte(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (byte)me.GetValue(collection, subArea);
        }

        public static Double GetDouble(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // A boxed Single is not widened: (Double)(object)1.5f throws InvalidCastException, so
            // a float-typed area must be read with GetSingle.
            return (Double)me.GetValue(collection);
        }

        public static Double GetDouble(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (Double)me.GetValue(collection, subArea);
        }

        public static Int16 GetInt16(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // A value stored as UInt16 fails here too, because the signed and unsigned types are
            // distinct when unboxing.
            return (short)me.GetValue(collection);
        }

        public static Int16 GetInt16(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (short)me.GetValue(collection, subArea);
        }

        public static Int32 GetInt32(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // As with every value-type getter, a null value throws instead of yielding zero.
            return (int)me.GetValue(collection);
        }

        public static Int32 GetInt32(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (int)me.GetValue(collection, subArea);
        }

        public static Int64 GetInt64(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            return (long)me.GetValue(collection);
        }

        public static Int64 GetInt64(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (long)me.GetValue(collection, subArea);
        }

        public static IPAddress GetIPAddress(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // IPAddress is a reference type, so a null value comes back as null without an
            // exception, unlike the numeric getters.
            return (IPAddress)me.GetValue(collection);
        }

        public static IPAddress GetIPAddress(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (IPAddress)me.GetValue(collection, subArea);
        }

        public static PhysicalAddress GetPhysicalAddress(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // A null value returns null here as well, while a value of any other type still throws
            // InvalidCastException.
            return (PhysicalAddress)me.GetValue(collection);
        }

        public static PhysicalAddress GetPhysicalAddress(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (PhysicalAddress)me.GetValue(collection, subArea);
        }

        public static SByte GetSByte(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // A boxed byte 200 does not unbox as sbyte; the area must really hold an SByte.
            return (sbyte)me.GetValue(collection);
        }

        public static SByte GetSByte(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (sbyte)me.GetValue(collection, subArea);
        }

        public static Single GetSingle(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // A boxed Double is not narrowed, so a Double-typed area must be read with GetDouble.
            return (Single)me.GetValue(collection);
        }

        public static Single GetSingle(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (Single)me.GetValue(collection, subArea);
        }

        /// <summary>
        /// Unlike the other getters, returns null rather than throwing when the value is not a
        /// string.
        /// </summary>
        public static String GetString(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            return me.GetValue(collection) as String;
        }

        public static String GetString(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return me.GetValue(collection, subArea) as String;
        }

        public static UInt16 GetUInt16(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // Fails for a boxed Int16 or Int32 even when the number is within 0..65535.
            return (ushort)me.GetValue(collection);
        }

        public static UInt16 GetUInt16(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (ushort)me.GetValue(collection, subArea);
        }

        public static UInt32 GetUInt32(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // A boxed Int32 is rejected even when it is non-negative.
            return (uint)me.GetValue(collection);
        }

        public static UInt32 GetUInt32(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (uint)me.GetValue(collection, subArea);
        }

        public static UInt64 GetUInt64(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // A boxed Int64 is rejected, so the stored value must be a UInt64.
            return (ulong)me.GetValue(collection);
        }

        public static UInt64 GetUInt64(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            return (ulong)me.GetValue(collection, subArea);
        }

        /// <summary>
        /// The collection must also implement IRCPReadParametersCollection, otherwise the cast
        /// throws.
        /// </summary>
        public static Object GetValue(this MemoryAreaDetailed me, IRCPParametersCollection collection)
        {
            // The cast runs before the area is called, so an incompatible collection fails right
            // here. A null collection passes the cast and reaches the area as null.
            return me.GetValue((IRCPReadParametersCollection)collection);
        }

        public static Object GetValue(this MemoryAreaDetailed me, IRCPParametersCollection collection, MemoryAreaDetailed subArea)
        {
            // Uses the same cast as the single-argument overload; the subArea is passed on
            // untouched.
            return me.GetValue((IRCPReadParametersCollection)collection, subArea);
        }

        /// <summary>
        /// Requires the area to be a MemoryAreaAdv; value is converted with the area's own byte
        /// encoding.
        /// </summary>
        public static RCPAdvWriteParametersCollection GetWriteCollection(this MemoryAreaDetailed me, object value)
        {
            // The bytes are produced before the constructor runs, so a value that GetBytes cannot
            // convert fails before any collection is created.
            return new RCPAdvWriteParametersCollection(me, me.GetBytes(value));
        }

    }
}
