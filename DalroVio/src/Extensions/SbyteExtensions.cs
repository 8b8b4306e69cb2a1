/*
 * Bit tests, bit setting and hex formatting for sbyte values.
 */
using System.Runtime.CompilerServices;

namespace DalroVio.Extensions;

public static class SbyteExtensions
{
    public static bool IsBitOn(this sbyte me, int bitPosition)
    {
        // The sbyte is sign-extended to int, so for a negative value positions 8 to 31 read as
        // set, like bit 7.
        var mask = 1 << bitPosition;
        return (me & mask) != 0;
    }

    public static bool ToBoolean(this sbyte value) => value is not 0;

    /// <summary>
    /// Formats the two's-complement byte: (sbyte)-1 gives FF.
    /// </summary>
    public static string ToHexString(this sbyte value) => value.ToString("X2");
    public static string ToHexString(this sbyte value, int count) => value.ToString("X" + count.ToString());

    public static string ToHexString(this sbyte[] array)
    {
        var hex = "";
        for (var index = 0; index < array.Length; ++index)
        {
            // Two digits per item, no separator: {1, -1} gives 01FF; an empty array gives an empty
            // string.
            hex += array[index].ToHexString();
        }
        return hex;
    }

    public static sbyte WithBit(this sbyte me, int bitPosition, bool value)
    {
        var mask = (sbyte)(1 << bitPosition);
        return value ? (sbyte)(me | mask) : (sbyte)(me & ~mask);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static sbyte Wrap(this sbyte value, sbyte min, sbyte max, bool inclusiveMaximum) => (sbyte)((double)value).Wrap(min, max, inclusiveMaximum);
}
