/*
 * Reads the 48-byte header, four unsigned 32-bit words and a 32-byte name, from a byte array or a
 * BinaryReader.
 */
using System;
using System.IO;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class Header
    {
        public UInt32 DgmTypeVersion { get; set; }

        public UInt32 HeaderSize { get; set; }

        public UInt32 DataSize { get; set; }

        public UInt32 CRC { get; set; }

        public Byte[] GreyBoxName { get; set; }

        public Header()
        {
            GreyBoxName = new Byte[Constants.GREYBOXNAME_CHAR];
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            DgmTypeVersion = BitConverter.ToUInt32(buffer, offset);
            HeaderSize = BitConverter.ToUInt32(buffer, offset + 4);
            DataSize = BitConverter.ToUInt32(buffer, offset + 8);
            CRC = BitConverter.ToUInt32(buffer, offset + 12);
            // The name bytes are copied into the existing array, and parsing throws if fewer than
            // 48 bytes remain after offset; HeaderSize, DataSize and CRC are stored as read, and
            // nothing here uses them to steer parsing.
            Array.Copy(buffer, offset + 16, GreyBoxName, 0, GreyBoxName.Length);

            return 16 + GreyBoxName.Length;
        }

        public void Parse(BinaryReader reader)
        {
            DgmTypeVersion = reader.ReadUInt32();
            HeaderSize = reader.ReadUInt32();
            DataSize = reader.ReadUInt32();
            CRC = reader.ReadUInt32();
            GreyBoxName = reader.ReadBytes(GreyBoxName.Length);
        }
    }

}
