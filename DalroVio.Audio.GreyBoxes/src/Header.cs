/*
 * Reads the 48-byte header at the front of the data: four unsigned 32-bit values followed by a
 * 32-byte name. The size and CRC values are only stored here, never checked.
 */
using System;
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class Header
    {
        public uint DgmTypeVersion { get; set; }
        public uint HeaderSize { get; set; }
        public uint DataSize { get; set; }
        public uint CRC { get; set; }
        public byte[] GreyBoxName { get; set; }


        public Header() => GreyBoxName = new byte[32];

        public int Parse(byte[] buffer, int offset)
        {
            DgmTypeVersion = BitConverter.ToUInt32(buffer, offset);
            HeaderSize = BitConverter.ToUInt32(buffer, offset + 4);
            DataSize = BitConverter.ToUInt32(buffer, offset + 8);
            CRC = BitConverter.ToUInt32(buffer, offset + 12);
            // Copies into the existing 32-byte array, so its length decides both the bytes taken
            // and the 16 + 32 = 48 returned.
            Array.Copy(buffer, offset + 16, GreyBoxName, 0, GreyBoxName.Length);
            return 16 + GreyBoxName.Length;
        }

        public void Parse(BinaryReader reader)
        {
            // Not using the int.Parse for clarity purpose
            DgmTypeVersion = reader.ReadUInt32();
            HeaderSize = reader.ReadUInt32();
            DataSize = reader.ReadUInt32();
            CRC = reader.ReadUInt32();
            // ReadBytes replaces the array instead of filling it, asking for as many bytes as the
            // current array holds.
            GreyBoxName = reader.ReadBytes(GreyBoxName.Length);
        }
    }
}
