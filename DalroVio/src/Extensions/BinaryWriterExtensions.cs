/*
 * Writes Guids as 16 raw bytes, and byte arrays or strings as a 32-bit length followed by the
 * bytes, the layout the BinaryReader extensions read back.
 */
using System;
using System.IO;
using System.Text;

namespace DalroVio.Extensions
{
    public static class BinaryWriterExtensions
    {
        public static void Write(this BinaryWriter writer, Guid value)
        {
            writer.Write(value.ToByteArray());
        }

        public static void WriteBytesWithInt32Length(this BinaryWriter writer, byte[] value)
        {
            writer.Write(value.Length);
            writer.Write(value);
        }

        public static void WriteStringWithInt32Length(this BinaryWriter writer, string value)
        {
            writer.WriteStringWithInt32Length(value, Encoding.UTF8);
        }

        public static void WriteStringWithInt32Length(this BinaryWriter writer, string value, Encoding encoding)
        {
            // The prefix counts encoded bytes, not characters: under UTF-8 the string "é" writes a
            // length of 2.
            var bytes = encoding.GetBytes(value);
            writer.WriteBytesWithInt32Length(bytes);
        }
    }
}
