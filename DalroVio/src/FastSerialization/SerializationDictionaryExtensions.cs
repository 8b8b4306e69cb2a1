using System;
using System.Collections;
using System.Collections.Generic;

namespace DalroVio.FastSerialization
{
    /// <summary>
    /// Writes and reads dictionaries whose keys and values are plain values (numbers, strings, bools,
    /// guids, dates, arrays of numbers, nested lists and dictionaries). Each value is preceded by a
    /// type tag; enums are written as their underlying number. Other types are refused.
    /// </summary>
    public static class SerializationDictionaryExtensions
    {
        private enum Tag : byte
        {
            Null, Bool, Byte, Short, Int, Long, Float, Double, Decimal, String, ByteArray, DoubleArray,
            IntArray, Guid, DateTime, Dictionary, UInt, UShort, ULong, Char, TimeSpan, List, SByte
        }

        /// <summary>
        /// Writes the entry count (-1 for null) followed by each key and value.
        /// </summary>
        public static void Write<TKey, TValue>(this SerializationWriter writer, IDictionary<TKey, TValue> dictionary)
        {
            if (dictionary == null)
            {
                writer.Write(-1);
                return;
            }

            writer.Write(dictionary.Count);
            foreach (var pair in dictionary)
            {
                WriteObject(writer, pair.Key);
                WriteObject(writer, pair.Value);
            }
        }

        public static Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>(this SerializationReader reader)
        {
            int count = reader.ReadInt32();
            if (count < 0)
            {
                return null;
            }

            var dictionary = new Dictionary<TKey, TValue>(count);
            for (int i = 0; i < count; i++)
            {
                var key = (TKey)ReadObject(reader);
                dictionary[key] = (TValue)ReadObject(reader);
            }
            return dictionary;
        }

        private static void WriteObject(SerializationWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.Write((byte)Tag.Null); break;
                case bool v: writer.Write((byte)Tag.Bool); writer.Write(v); break;
                case byte v: writer.Write((byte)Tag.Byte); writer.Write(v); break;
                case sbyte v: writer.Write((byte)Tag.SByte); writer.Write(v); break;
                case short v: writer.Write((byte)Tag.Short); writer.Write(v); break;
                case ushort v: writer.Write((byte)Tag.UShort); writer.Write(v); break;
                case int v: writer.Write((byte)Tag.Int); writer.Write(v); break;
                case uint v: writer.Write((byte)Tag.UInt); writer.Write(v); break;
                case long v: writer.Write((byte)Tag.Long); writer.Write(v); break;
                case ulong v: writer.Write((byte)Tag.ULong); writer.Write(v); break;
                case float v: writer.Write((byte)Tag.Float); writer.Write(v); break;
                case double v: writer.Write((byte)Tag.Double); writer.Write(v); break;
                case decimal v: writer.Write((byte)Tag.Decimal); writer.Write(v); break;
                case char v: writer.Write((byte)Tag.Char); writer.Write(v); break;
                case string v: writer.Write((byte)Tag.String); writer.Write(v); break;
                case Guid v: writer.Write((byte)Tag.Guid); writer.Write(v.ToByteArray()); break;
                case DateTime v: writer.Write((byte)Tag.DateTime); writer.Write(v.ToBinary()); break;
                case TimeSpan v: writer.Write((byte)Tag.TimeSpan); writer.Write(v.Ticks); break;
                case Enum v: WriteObject(writer, Convert.ChangeType(v, Enum.GetUnderlyingType(v.GetType()))); break;
                case byte[] v: writer.Write((byte)Tag.ByteArray); writer.Write(v.Length); writer.Write(v); break;
                case double[] v: writer.Write((byte)Tag.DoubleArray); writer.Write(v); break;
                case int[] v: writer.Write((byte)Tag.IntArray); writer.Write(v); break;
                case IDictionary v:
                    writer.Write((byte)Tag.Dictionary);
                    writer.Write(v.Count);
                    foreach (DictionaryEntry entry in v)
                    {
                        WriteObject(writer, entry.Key);
                        WriteObject(writer, entry.Value);
                    }
                    break;
                case IList v:
                    writer.Write((byte)Tag.List);
                    writer.Write(v.Count);
                    foreach (var item in v)
                    {
                        WriteObject(writer, item);
                    }
                    break;
                default:
                    throw new NotSupportedException($"Values of type '{value.GetType()}' cannot be serialized");
            }
        }

        private static object ReadObject(SerializationReader reader)
        {
            var tag = (Tag)reader.ReadByte();
            switch (tag)
            {
                case Tag.Null: return null;
                case Tag.Bool: return reader.ReadBoolean();
                case Tag.Byte: return reader.ReadByte();
                case Tag.SByte: return reader.ReadSByte();
                case Tag.Short: return reader.ReadInt16();
                case Tag.UShort: return reader.ReadUInt16();
                case Tag.Int: return reader.ReadInt32();
                case Tag.UInt: return reader.ReadUInt32();
                case Tag.Long: return reader.ReadInt64();
                case Tag.ULong: return reader.ReadUInt64();
                case Tag.Float: return reader.ReadSingle();
                case Tag.Double: return reader.ReadDouble();
                case Tag.Decimal: return reader.ReadDecimal();
                case Tag.Char: return reader.ReadChar();
                case Tag.String: return reader.ReadString();
                case Tag.Guid: return new Guid(reader.ReadBytes(16));
                case Tag.DateTime: return DateTime.FromBinary(reader.ReadInt64());
                case Tag.TimeSpan: return new TimeSpan(reader.ReadInt64());
                case Tag.ByteArray: return reader.ReadBytes(reader.ReadInt32());
                case Tag.DoubleArray: return reader.ReadDoubleArray();
                case Tag.IntArray: return reader.ReadInt32Array();
                case Tag.Dictionary:
                {
                    int count = reader.ReadInt32();
                    var dictionary = new Dictionary<object, object>(count);
                    for (int i = 0; i < count; i++)
                    {
                        var key = ReadObject(reader);
                        dictionary[key] = ReadObject(reader);
                    }
                    return dictionary;
                }
                case Tag.List:
                {
                    int count = reader.ReadInt32();
                    var list = new List<object>(count);
                    for (int i = 0; i < count; i++)
                    {
                        list.Add(ReadObject(reader));
                    }
                    return list;
                }
                default:
                    throw new NotSupportedException($"Unknown serialized value tag {(byte)tag}");
            }
        }
    }
}
