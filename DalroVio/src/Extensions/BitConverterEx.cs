/*
 * Converts Complex values, Versions and int, float and double sequences to raw bytes and back with
 * BitConverter. A Complex is read as two floats (8 bytes) and a Version as four Int32s (16 bytes).
 * Every array reader passes its element size and a per-element converter to toValueArray, which
 * checks the byte range and then steps through it one element at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;

namespace DalroVio.Extensions
{
    public static class BitConverterEx
    {
        /// <summary>
        /// Builds count / sizeOfT elements, rounded down, and ignores trailing bytes that don't
        /// fill a whole element. For example, with startIndex 2, count 10 and sizeOfT 4, max is 12,
        /// elements come from offsets 2 and 6, and bytes 10 and 11 are skipped.
        /// </summary>
        private static T[] toValueArray<T>(byte[] data, int startIndex, int count, int sizeOfT, Func<byte[], int, T> convert)
        {
            int max = (startIndex + count);
            if (data.Length < max)
            {
                throw new ArgumentException($"Not enough bytes to create a {typeof(T)} array");
            }
            var array = new T[count / sizeOfT];
            // The bound i + sizeOfT <= max keeps each converter call from reading past startIndex
            // + count.
            for (int i = startIndex; i + sizeOfT <= max; i += sizeOfT)
            {
                array[(i - startIndex) / sizeOfT] = convert(data, i);
            }
            return array;
        }

        public static byte[] GetBytes(Complex complex)
        {
            // Both parts are narrowed from double to float, so a round trip keeps only single
            // precision: 0.1 comes back as about 0.100000001.
            return BitConverter.GetBytes((float)complex.Real)
                .Merge(BitConverter.GetBytes((float)complex.Imaginary)).ToArray();
        }

        public static byte[] GetBytes(IEnumerable<Complex> complexEnumerable)
        {
            return complexEnumerable.SelectMany(e => GetBytes(e)).ToArray();
        }

        public static byte[] GetBytes(IEnumerable<int> enumerable)
        {
            // Bytes follow sequence order, 4 per int, in the machine's byte order
            // (BitConverter.IsLittleEndian), so any reader must use the same order.
            return enumerable.SelectMany(e => BitConverter.GetBytes(e)).ToArray();
        }

        public static byte[] GetBytes(IEnumerable<float> enumerable)
        {
            return enumerable.SelectMany(e => BitConverter.GetBytes(e)).ToArray();
        }

        public static byte[] GetBytes(IEnumerable<double> enumerable)
        {
            return enumerable.SelectMany(e => BitConverter.GetBytes(e)).ToArray();
        }

        public static byte[] GetBytes(Version version)
        {
            return BitConverter.GetBytes(version.Major)
                .Merge(
                    BitConverter.GetBytes(version.Minor),
                    BitConverter.GetBytes(version.Build),
                    BitConverter.GetBytes(version.Revision)
                ).ToArray();
        }

        public static int SizeOfComplex()
        {
            return sizeof(float) * 2;
        }

        public static int SizeOfVersion()
        {
            return sizeof(int) * 4;
        }

        public static Complex ToComplex(byte[] data)
        {
            return ToComplex(data, 0);
        }

        public static Complex ToComplex(byte[] data, int startIndex)
        {
            // Requires 8 bytes from startIndex. The real part is read first, and the imaginary
            // part at startIndex + 4.
            if (data.Length - startIndex < SizeOfComplex())
            {
                throw new ArgumentException("Not enough bytes to create a Complex value", nameof(data));
            }
            float real = BitConverter.ToSingle(data, startIndex);
            startIndex += sizeof(float);
            float imaginary = BitConverter.ToSingle(data, startIndex);
            return new Complex(real, imaginary);
        }

        public static Complex[] ToComplexArray(byte[] data, int startIndex)
        {
            // Uses every byte from startIndex to the end. With 20 bytes and startIndex 3, count is
            // 17, which gives two Complex values from 16 bytes and ignores the last byte.
            return ToComplexArray(data, startIndex, data.Length - startIndex);
        }

        public static Complex[] ToComplexArray(byte[] data, int startIndex, int count)
        {
            // ToComplex binds to its (byte[], int) overload, so its own length check repeats for
            // each element.
            return toValueArray<Complex>(data, startIndex, count, SizeOfComplex(), ToComplex);
        }

        public static double[] ToDoubleArray(byte[] data, int startIndex)
        {
            return ToDoubleArray(data, startIndex, data.Length - startIndex);
        }

        public static double[] ToDoubleArray(byte[] data, int startIndex, int count)
        {
            return toValueArray<double>(data, startIndex, count, sizeof(double), BitConverter.ToDouble);
        }

        public static int[] ToInt32Array(byte[] data, int startIndex)
        {
            return ToInt32Array(data, startIndex, data.Length - startIndex);
        }

        public static int[] ToInt32Array(byte[] data, int startIndex, int count)
        {
            return toValueArray<int>(data, startIndex, count, sizeof(int), BitConverter.ToInt32);
        }

        public static float[] ToSingleArray(byte[] data, int startIndex)
        {
            return ToSingleArray(data, startIndex, data.Length - startIndex);
        }

        public static float[] ToSingleArray(byte[] data, int startIndex, int count)
        {
            return toValueArray<float>(data, startIndex, count, sizeof(float), BitConverter.ToSingle);
        }

        public static Version ToVersion(byte[] data)
        {
            return ToVersion(data, 0);
        }

        public static Version ToVersion(byte[] data, int startIndex)
        {
            if (data.Length - startIndex < SizeOfVersion())
            {
                throw new ArgumentException("Not enough bytes to create a Version value", nameof(data));
            }
            // Components are read at 4-byte steps in the order major, minor, build, revision.
            int major = BitConverter.ToInt32(data, startIndex);
            startIndex += sizeof(int);
            int minor = BitConverter.ToInt32(data, startIndex);
            startIndex += sizeof(int);
            int build = BitConverter.ToInt32(data, startIndex);
            startIndex += sizeof(int);
            int revision = BitConverter.ToInt32(data, startIndex);
            return new Version(major, minor, build, revision);
        }
    }
}
