using System;
using System.Collections.Generic;

namespace DalroVio.Extensions
{
    /// <summary>
    /// Reads a run of fixed-size values out of a byte array, one converter call per element
    /// (e.g. BitConverter.ToSingle for 4-byte floats).
    /// </summary>
    public static class ByteArrayAggregateExtensions
    {
        /// <summary>
        /// Converts the whole array, one element every <paramref name="size"/> bytes.
        /// </summary>
        public static IEnumerable<T> Aggregate<T>(this byte[] buffer, int size, Func<byte[], int, T> converter)
        {
            return buffer.Aggregate(0, buffer.Length, size, converter);
        }

        /// <summary>
        /// Converts <paramref name="count"/> bytes starting at <paramref name="offset"/>, one element
        /// every <paramref name="size"/> bytes.
        /// </summary>
        public static IEnumerable<T> Aggregate<T>(this byte[] buffer, int offset, int count, int size, Func<byte[], int, T> converter)
        {
            for (int index = offset; index + size <= offset + count; index += size)
                yield return converter(buffer, index);
        }
    }
}
