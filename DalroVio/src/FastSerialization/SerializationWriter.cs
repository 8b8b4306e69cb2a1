using System;
using System.IO;
using System.Text;

namespace DalroVio.FastSerialization;

/// <summary>
/// Writes values into an in-memory buffer that <see cref="ToArray" /> returns and
/// <see cref="SerializationReader" /> reads back in the same order. Strings may be null, and
/// arrays are written with their length (-1 for null).
/// </summary>
public class SerializationWriter : BinaryWriter
{
    private readonly MemoryStream m_stream;

    public SerializationWriter()
        : this(new MemoryStream())
    {
    }

    private SerializationWriter(MemoryStream stream)
        : base(stream, Encoding.UTF8)
    {
        m_stream = stream;
    }

    /// <summary>
    /// Returns everything written so far.
    /// </summary>
    public byte[] ToArray()
    {
        Flush();
        return m_stream.ToArray();
    }

    public override void Write(string? value)
    {
        base.Write(value != null);

        if (value != null)
            base.Write(value);
    }

    public void Write(double[]? values)
    {
        if (writeLength(values))
            foreach (var value in values!)
                base.Write(value);
    }

    public void Write(int[]? values)
    {
        if (writeLength(values))
            foreach (var value in values!)
                base.Write(value);
    }

    private bool writeLength(Array? values)
    {
        base.Write(values?.Length ?? -1);
        return values != null;
    }
}
