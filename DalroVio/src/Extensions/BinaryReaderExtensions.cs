/*
 * Reads length-prefixed byte arrays and strings, and 16-byte Guids, in the layout the BinaryWriter
 * extensions produce: a 32-bit length, then that many bytes.
 */
using System;
using System.IO;
using System.Text;

namespace DalroVio.Extensions
{
    public static class BinaryReaderExtensions
    {
        public static byte[] ReadBytesWithInt32Length(this BinaryReader reader)
        {
            int length = reader.ReadInt32();
            // ReadBytes returns a shorter array instead of throwing when the stream ends early, so
            // a truncated payload gives fewer bytes than the prefix says.
            return reader.ReadBytes(length);
        }

        public static Guid ReadGuid(this BinaryReader reader)
        {
            return new Guid(reader.ReadBytes(16));
        }

        public static string ReadStringWithInt32Length(this BinaryReader reader)
        {
            return reader.ReadStringWithInt32Length(Encoding.UTF8);
        }

        public static string ReadStringWithInt32Length(this BinaryReader reader, Encoding encoding)
        {
            byte[] bytes = reader.ReadBytesWithInt32Length();
            return encoding.GetString(bytes);
        }
    }
}
