using System.IO;
using System.Text;

namespace DalroVio.FastSerialization;

/// <summary>
/// Reads back, in the same order, the values a <see cref="SerializationWriter" /> wrote.
/// </summary>
public class SerializationReader : BinaryReader
{
    public SerializationReader(byte[] data)
        : base(new MemoryStream(data ?? throw new System.ArgumentNullException(nameof(data)), false), Encoding.UTF8)
    {
    }

    public override string ReadString()
    {
        return ReadBoolean() ? base.ReadString() : null!;
    }

    public double[]? ReadDoubleArray()
    {
        var length = ReadInt32();

        if (length < 0)
            return null;

        var values = new double[length];

        for (var i = 0; i < length; i++)
            values[i] = ReadDouble();

        return values;
    }

    /// <summary>
    /// Reads a list written as its count (negative for null) followed by the items.
    /// </summary>
    public System.Collections.Generic.List<T>? ReadList<T>()
    {
        var length = ReadInt32();

        if (length < 0)
            return null;

        var values = new System.Collections.Generic.List<T>(length);

        for (var i = 0; i < length; i++)
            values.Add((T)ReadItem(typeof(T)));

        return values;
    }

    private object ReadItem(System.Type type)
    {
        if (type == typeof(int)) return ReadInt32();
        if (type == typeof(double)) return ReadDouble();
        if (type == typeof(bool)) return ReadBoolean();
        if (type == typeof(byte)) return ReadByte();
        if (type == typeof(short)) return ReadInt16();
        if (type == typeof(long)) return ReadInt64();
        if (type == typeof(float)) return ReadSingle();
        if (type == typeof(string)) return ReadString();

        throw new System.NotSupportedException($"List items of type {type} cannot be read.");
    }

    public int[]? ReadInt32Array()
    {
        var length = ReadInt32();

        if (length < 0)
            return null;

        var values = new int[length];

        for (var i = 0; i < length; i++)
            values[i] = ReadInt32();

        return values;
    }
}
