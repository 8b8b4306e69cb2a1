/*
 * Wraps a value together with a type tag for JSON exchange. The From overloads choose the tag from
 * the CLR type. Scalar tags begin with "s" and array tags with "a", over int, uint, float and
 * string. The object overload normalizes other primitives and sequences onto those four shapes
 * before wrapping. TryGet hands the stored value to a conversion helper.
 */
using Newtonsoft.Json;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;

namespace DalroVio.Audio.Protocols.Http4221.Messages.Verso;

/// <summary>
/// Wrapper holding a value and its type
/// </summary>
public class VersoValue
{
    public static VersoValue From(float value) => generate("sfloat", value);
    public static VersoValue From(float[] value) => generate("afloat", value);
    public static VersoValue From(int value) => generate("sint", value);
    public static VersoValue From(int[] value) => generate("aint", value);
    /// <summary>
    /// Arms are tested top to bottom. Booleans become 0 or 1 ints, so true[] becomes an "aint"
    /// array [1]. Long and ulong are narrowed by casts, and doubles become floats. Sequences are
    /// copied into new arrays. A null or any unmatched type falls to the last arm and yields null
    /// rather than throwing.
    /// </summary>
    public static VersoValue From(object obj) => obj switch
    {
        bool x => From(x ? 1 : 0),
        IEnumerable<bool> x => From(x.Select(x => x ? 1 : 0).ToArray()),
        int x => From(x),
        IEnumerable<int> x => From(x.ToArray()),
        long x => From((int)x),
        IEnumerable<long> x => From(x.Select(x => (int)x).ToArray()),
        short x => From(x),
        IEnumerable<short> x => From(x.Select(x => (int)x).ToArray()),
        sbyte x => From(x),
        IEnumerable<sbyte> x => From(x.Select(x => (int)x).ToArray()),
        uint x => From(x),
        IEnumerable<uint> x => From(x.ToArray()),
        ulong x => From((uint)x),
        IEnumerable<ulong> x => From(x.Select(x => (uint)x).ToArray()),
        ushort x => From(x),
        IEnumerable<ushort> x => From(x.Select(x => (uint)x).ToArray()),
        byte x => From(x),
        IEnumerable<byte> x => From(x.Select(x => (uint)x).ToArray()),
        string x => From(x),
        float x => From(x),
        IEnumerable<float> x => From(x.ToArray()),
        double x => From((float)x),
        IEnumerable<double> x => From(x.Select(x => (float)x).ToArray()),
        _ => null
    };
    public static VersoValue From(string value) => generate("sstring", value);
    public static VersoValue From(uint value) => generate("suint", value);
    public static VersoValue From(uint[] value) => generate("auint", value);

    /// <summary>
    /// Data type name
    /// </summary>
    [JsonProperty("type")]
    public string Type
    {
        get; set;
    }

    /// <summary>
    /// Actual value
    /// </summary>
    [JsonProperty("value")]
    public object Value
    {
        get; set;
    }

    /// <summary>
    /// Shared factory behind every typed From overload, so each tag string appears in exactly one
    /// place.
    /// </summary>
    private static VersoValue generate(string type, object value) => new()
    {
        Value = value,
        Type = type
    };

    /// <summary>
    /// Tries to convert a value to an expected type.
    /// </summary>
    /// <typeparam name="T">Expected data type</typeparam>
    /// <param name="output">Converted value</param>
    /// <returns>True if the conversion was successful, false otherwise.</returns>
    public bool TryGet<T>(out T output)
    {
        // Converts the value as stored, not re-tagged, so the result depends only on Value's
        // runtime type and the helper's rules.
        return Value.TryConvertTo(out output);
    }
}
