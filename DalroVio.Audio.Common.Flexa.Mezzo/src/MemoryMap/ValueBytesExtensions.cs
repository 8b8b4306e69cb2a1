using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    /// <summary>
    /// Encodes the values written into memory-map fields, and fits them to a field's size.
    /// </summary>
    public static class ValueBytesExtensions
    {
        /// <summary>
        /// The device bytes of a value: text through the encoding, numbers and bools in the
        /// machine's byte order (as BitConverter reads them back), addresses as their address bytes,
        /// byte sequences as they are. A null value gives no bytes.
        /// </summary>
        public static byte[] GetBytes(this object value, Encoding encoding)
        {
            switch (value)
            {
                case null: return new byte[0];
                case string s: return encoding.GetBytes(s);
                case char c: return encoding.GetBytes(new[] { c });
                case bool b: return BitConverter.GetBytes(b);
                case byte b: return new[] { b };
                case sbyte sb: return new[] { (byte)sb };
                case short i: return BitConverter.GetBytes(i);
                case ushort i: return BitConverter.GetBytes(i);
                case int i: return BitConverter.GetBytes(i);
                case uint i: return BitConverter.GetBytes(i);
                case long i: return BitConverter.GetBytes(i);
                case ulong i: return BitConverter.GetBytes(i);
                case float f: return BitConverter.GetBytes(f);
                case double d: return BitConverter.GetBytes(d);
                case IPAddress ip: return ip.GetAddressBytes();
                case PhysicalAddress mac: return mac.GetAddressBytes();
                case IEnumerable<byte> bytes: return bytes.ToArray();
                default: throw new ArgumentException($"No byte encoding for {value.GetType()}.", nameof(value));
            }
        }

        /// <summary>
        /// Exactly count items: the first count of the source, filled up with default values when
        /// the source is shorter.
        /// </summary>
        public static IEnumerable<T> TakeOrDefault<T>(this IEnumerable<T> source, int count)
        {
            var taken = 0;
            foreach (var item in source)
            {
                if (taken == count)
                    yield break;
                taken++;
                yield return item;
            }
            for (; taken < count; taken++)
                yield return default;
        }
    }
}
