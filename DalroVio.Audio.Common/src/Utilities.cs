/*
 * Helpers for decoding and packing device data. The ReadBinary overloads fill an out value from a
 * buffer and return how many bytes they took, so a caller can add that to its offset.
 * ParseVersionNumber normalizes a version string before parsing it, and GetRoleInfo pulls a role
 * from a discovery string. GetBitFlag and SetBitFlag read and write a field of length bits at
 * position for each integer width, and the single-bit forms are built on them.
 */
using DalroVio.Extensions;
using DalroVio.Mathematics;
using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Common
{
    public static class Utilities
    {

        #region Items

        /// <summary>
        /// Read 2 bytes from offset
        /// </summary>
        public static int ReadBinary(byte[] buffer, int offset, out short result)
        {
            // Returning the width lets calls chain: offset += ReadBinary(buffer, offset, out a);
            // offset += ReadBinary(buffer, offset, out b).
            result = BitConverter.ToInt16(buffer, offset);
            return 2;
        }

        /// <summary>
        /// Read 2 bytes from offset
        /// </summary>
        public static int ReadBinary(byte[] buffer, int offset, out ushort result)
        {
            result = BitConverter.ToUInt16(buffer, offset);
            return 2;
        }

        /// <summary>
        /// Read 4 bytes from offset
        /// </summary>
        public static int ReadBinary(byte[] buffer, int offset, out int result)
        {
            result = BitConverter.ToInt32(buffer, offset);
            return 4;
        }

        /// <summary>
        /// Read 4 bytes from offset
        /// </summary>
        public static int ReadBinary(byte[] buffer, int offset, out uint result)
        {
            result = BitConverter.ToUInt32(buffer, offset);
            return 4;
        }

        /// <summary>
        /// Read 1 byte from offset
        /// </summary>
        public static int ReadBinary(byte[] buffer, int offset, out bool result)
        {
            result = buffer[offset].ToBoolean();
            return 1;
        }

        /// <summary>
        /// Read 1 byte from offset
        /// </summary>
        public static int ReadBinary(byte[] buffer, int offset, out byte result)
        {
            result = buffer[offset];
            return 1;
        }

        /// <summary>
        /// Read 1 byte from offset
        /// </summary>
        public static int ReadBinary(byte[] buffer, int offset, out sbyte result)
        {
            // The byte is reinterpreted, so 0xFF reads as -1.
            result = (sbyte) buffer[offset];
            return 1;
        }

        /// <summary>
        /// Read 4 bytes from offset
        /// </summary>
        public static int ReadBinary(byte[] buffer, int offset, out float result)
        {
            result = BitConverter.ToSingle(buffer, offset);
            return 4;
        }

        #endregion

        public static Version ParseVersionNumber(string versionString)
        {
            try
            {
                // Every capital D, every "rc" and every space is dropped, and hyphens become dots:
                // "D1.2-3rc" becomes "1.2.3".
                versionString = versionString
                    .Replace("D", String.Empty)
                    .Replace('-', '.')
                    .Replace("rc", String.Empty)
                    .Replace(" ", String.Empty);

                var invalidDots = versionString.Split('.');

                if (invalidDots.Length > 4)
                {
                    versionString = invalidDots[0] + "." + invalidDots[1] + "." + invalidDots[2] + "." + invalidDots[3];
                }

                return new Version(versionString);
            }
            catch
            {
                // Null input, text with fewer than two parts such as "7", and non-numeric parts
                // all end here and return null.
                return null;
            }
        }

        public static ushort ExtractCodeFromPassword(this string password)
        {
            // Passes 0 and the password with ASCII encoding to CRC16.Compute and returns its
            // 16-bit result.
            return CRC16.Compute(0, password, Encoding.ASCII);
        }

        public static byte GetBitFlag(this byte source, int position, int length)
        {
            // The mask holds length low ones. With source 0xB4, position 2 and length 3, the shift
            // gives 0x2D and mask 7 leaves 5.
            byte mask = (byte) ((1 << length) - 1);
            return (byte) ((source >> position) & mask);
        }

        public static bool GetBitFlag(this byte source, int position)
        {
            return ((source >> position) & 0x01).ToBoolean();
        }

        public static byte SetBitFlag(byte source, int position, int length, byte value)
        {
            byte mask = (byte) ((1 << length) - 1);
            // The field is cleared, then the new value, cut to length bits, is ORed in. Source
            // 0xB4, position 2, length 3 and value 2 give 0xA0 | 0x08 = 0xA8.
            return (byte) ((source & ~(mask << position)) | ((value & mask) << position));
        }

        public static byte SetBitFlag(byte source, int position, bool value = true)
        {
            return SetBitFlag(source, position, 1, value.ToByte());
        }

        public static short GetBitFlag(short source, int position, int length)
        {
            // The shift runs on an int, so a negative source fills from the sign, but the mask
            // keeps only length bits.
            short mask = (short) ((1 << length) - 1);
            return (short) ((source >> position) & mask);
        }

        public static bool GetBitFlag(short source, int position)
        {
            return ((source >> position) & 0x01).ToBoolean();
        }

        public static short SetBitFlag(short source, int position, int length, short value)
        {
            short mask = (short) ((1 << length) - 1);
            return (short) ((source & ~(mask << position)) | ((value & mask) << position));
        }

        public static short SetBitFlag(short source, int position, bool value = true)
        {
            return SetBitFlag(source, position, 1, (short) (value ? 1 : 0));
        }

        public static ushort GetBitFlag(ushort source, int position, int length)
        {
            ushort mask = (ushort) ((1 << length) - 1);
            return (ushort) ((source >> position) & mask);
        }

        public static bool GetBitFlag(ushort source, int position)
        {
            return ((source >> position) & 0x01).ToBoolean();
        }

        public static ushort SetBitFlag(ushort source, int position, int length, ushort value)
        {
            ushort mask = (ushort) ((1 << length) - 1);
            return (ushort) ((source & ~(mask << position)) | ((value & mask) << position));
        }

        public static ushort SetBitFlag(ushort source, int position, bool value = true)
        {
            return SetBitFlag(source, position, 1, (ushort) (value ? 1 : 0));
        }

        public static int GetBitFlag(int source, int position, int length)
        {
            // length must be below 32. C# takes int shift counts modulo 32, so length 32 makes a
            // mask of 0 and the result 0.
            int mask = (1 << length) - 1;
            int v = (source >> position) & mask;

            return v;
        }

        public static bool GetBitFlag(int source, int position)
        {
            return ((source >> position) & 0x01).ToBoolean();
        }

        public static int SetBitFlag(int source, int position, int length, int value)
        {
            int mask = (1 << length) - 1;
            int v = (source & ~(mask << position)) | ((value & mask) << position);

            return v;
        }

        public static int SetBitFlag(int source, int position, bool value = true)
        {
            // The ushort flag value widens to int for the four-argument form.
            return SetBitFlag(source, position, 1, (ushort)(value ? 1 : 0));
        }

        public static uint GetBitFlag(uint source, int position, int length)
        {
            // uint shifts are logical, so no sign bits enter the field.
            uint mask = ((uint)1 << length) - 1;
            uint v = (source >> position) & mask;

            return v;
        }

        public static bool GetBitFlag(uint source, int position)
        {
            return ((source >> position) & 0x01).ToBoolean();
        }

        public static uint SetBitFlag(uint source, int position, int length, uint value)
        {
            // This uses the same clear-then-OR as the byte form. Value bits above length are
            // dropped, so value 9 in a 3-bit field stores 1.
            uint mask = ((uint)1 << length) - 1;
            uint v = (source & ~(mask << position)) | ((value & mask) << position);

            return v;
        }

        public static uint SetBitFlag(uint source, int position, bool value = true)
        {
            return SetBitFlag(source, position, 1, (uint)(value ? 1 : 0));
        }

        public static long GetBitFlag(long source, int position, int length)
        {
            // long shift counts are taken modulo 64, so length must be below 64.
            long mask = ((long) 1 << length) - 1;
            long v = (source >> position) & mask;

            return v;
        }

        public static bool GetBitFlag(long source, int position)
        {
            return (((source >> position) & 0x01) != 0);
        }

        public static long SetBitFlag(long source, int position, int length, long value)
        {
            long mask = ((long) 1 << length) - 1;
            long v = (source & ~(mask << position)) | ((value & mask) << position);

            return v; 
        }

        public static long SetBitFlag(long source, int position, bool value = true)
        {
            return SetBitFlag(source, position, 1, value ? 1 : 0);
        }

        public static ulong GetBitFlag(ulong source, int position, int length)
        {
            ulong mask = ((ulong)1 << length) - 1;
            ulong v = (source >> position) & mask;

            return v;
        }
        

        public static bool GetBitFlag(ulong source, int position)
        {
            return (((source >> position) & 0x01) != 0);
        }

        public static ulong SetBitFlag(ulong source, int position, int length, ulong value)
        {
            ulong mask = ((ulong)1 << length) - 1;
            ulong v = (source & ~(mask << position)) | ((value & mask) << position);

            return v;
        }

        public static ulong SetBitFlag(ulong source, int position, bool value = true)
        {
            return SetBitFlag(source, position, 1, (ulong) (value ? 1 : 0));
        }

        public static string GetDSP4UnknownVersionString => "unknown";

        /// <summary>
        /// ParseVersionNumber turns this into version 0.0.0.
        /// </summary>
        public static string GetDSP4UnknownVersion => "0.0.0";

        /// <summary>
        /// The role is the last '|'-separated part, cut at its first '-': "x|y|amp-1" gives "amp",
        /// and a last part without '-' comes back whole.
        /// </summary>
        public static string GetRoleInfo(string discoveryString)
        {
            if (!string.IsNullOrEmpty(discoveryString))
            {
                var parts = discoveryString.Split('|');
                var length = parts.Length;
                // Split always returns at least one part, so for non-empty input this check always
                // passes; a trailing '|' gives an empty role.
                if (length > 0)
                {
                    return parts[length - 1].Split('-')[0];
                }
            }

            // Null or empty input returns an empty string.
            return string.Empty;
        }
    }
}
