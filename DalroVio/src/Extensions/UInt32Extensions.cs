namespace DalroVio.Extensions;

using System.Runtime.CompilerServices;

public static class UInt32Extensions {
    public static bool IsBitOn(this uint me, int bitPosition) {
        // The mask is computed as int and then widened to long. At position 31 it sign-extends,
        // but the AND with the zero-extended uint still isolates bit 31.
        long mask = 0x00000001 << bitPosition;
        return (me & mask) != 0;
    }

    public static bool ToBoolean(this uint value) {
        return value != 0;
    }

    public static string ToHexString(this uint value) {
        return value.ToString("X8");
    }

    public static string ToHexString(this uint value, int count) {
        return value.ToString("X" + count.ToString());
    }

    public static uint WithBit(this uint me, int bitPosition, bool value) {
        // C# masks an int shift count to 5 bits, so position 32 acts like position 0.
        uint mask = (uint)(0x00000001 << bitPosition);

        if (value)
            return me | mask;
        else
            return me & ~mask;
    }

    /// <summary>
    /// Wraps the specified value to fit within a specified range.
    /// </summary>
    /// <param name="value">The value to wrap.</param>
    /// <param name="min">The inclusive lower bound of the range.</param>
    /// <param name="max">The upper bound of the range.</param>
    /// <param name="inclusiveMaximum">if set to <c>true</c> [inclusive maximum].</param>
    /// <returns>The wrapped value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint Wrap(this uint value, uint min, uint max, bool inclusiveMaximum) {
        // Each uint converts to double exactly, since doubles hold 53-bit integers. The cast back
        // truncates any fractional result.
        return (uint)DoubleExtensions.Wrap(value, min, max, inclusiveMaximum);
    }
}
