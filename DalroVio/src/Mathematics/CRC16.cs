using System;

namespace DalroVio.Mathematics
{
    /// <summary>
    /// CRC-16 checksum (polynomial 0x8005 in its reflected form 0xA001, as in CRC-16/ARC), continued
    /// from a seed so that data can be checksummed in parts.
    /// </summary>
    public static class CRC16
    {
        private const ushort Polynomial = 0xA001;
        private static readonly ushort[] Table = BuildTable();

        private static ushort[] BuildTable()
        {
            var table = new ushort[256];
            for (ushort i = 0; i < table.Length; i++)
            {
                ushort value = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    value = (value & 1) != 0 ? (ushort)((value >> 1) ^ Polynomial) : (ushort)(value >> 1);
                }
                table[i] = value;
            }
            return table;
        }

        public static ushort Compute(ushort seed, byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            ushort crc = seed;
            foreach (byte b in data)
            {
                crc = (ushort)((crc >> 8) ^ Table[(crc ^ b) & 0xFF]);
            }
            return crc;
        }

        /// <summary>
        /// Checksum of the text's bytes in the given encoding.
        /// </summary>
        public static ushort Compute(ushort seed, string text, System.Text.Encoding encoding)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            return Compute(seed, encoding.GetBytes(text));
        }

        /// <summary>
        /// Checksum of the values' IEEE 754 bytes (little endian).
        /// </summary>
        public static ushort Compute(ushort seed, float[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            ushort crc = seed;
            foreach (float value in data)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                if (!BitConverter.IsLittleEndian) Array.Reverse(bytes);
                crc = Compute(crc, bytes);
            }
            return crc;
        }

        /// <summary>
        /// Checksum of the value's 4 bytes in machine byte order, as Stream.Write(int) writes them.
        /// </summary>
        public static ushort Compute(ushort seed, int value)
        {
            return Compute(seed, BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Checksum of the value's 2 bytes in machine byte order, as Stream.Write(short) writes them.
        /// </summary>
        public static ushort Compute(ushort seed, short value)
        {
            return Compute(seed, BitConverter.GetBytes(value));
        }
    }
}
