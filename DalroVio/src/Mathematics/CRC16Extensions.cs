using System;

namespace DalroVio.Mathematics;

/// <summary>
/// CRC16.Compute overloads the preset builder calls that CRC16 does not hold yet; a member of the
/// same signature in CRC16 itself takes precedence over these.
/// </summary>
public static class CRC16Extensions
{
    extension(CRC16)
    {
        /// <summary>
        /// Checksum of <paramref name="count"/> bytes of <paramref name="data"/> from
        /// <paramref name="offset"/>, continued from <paramref name="seed"/>.
        /// </summary>
        public static ushort Compute(ushort seed, byte[] data, int offset, int count)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            return CRC16.Compute(seed, data.AsSpan(offset, count).ToArray());
        }

        /// <summary>
        /// Checksum of the values' bytes, each value little endian, as BinaryWriter writes them.
        /// </summary>
        public static ushort Compute(ushort seed, ushort[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            var bytes = new byte[data.Length * sizeof(ushort)];
            for (int i = 0; i < data.Length; i++)
            {
                bytes[2 * i] = (byte)data[i];
                bytes[2 * i + 1] = (byte)(data[i] >> 8);
            }
            return CRC16.Compute(seed, bytes);
        }
    }
}
