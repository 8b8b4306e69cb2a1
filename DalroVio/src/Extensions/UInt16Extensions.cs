namespace DalroVio.Extensions;

using System.Runtime.CompilerServices;

public static class UInt16Extensions {
    public static bool IsBitOn(this ushort me, int bitPosition) {
        // The int mask covers positions 0 to 15 of the value. Higher positions always test false.
        var mask = 0x0001 << bitPosition;
        return (me & mask) != 0;
    }

    /// <summary>
    /// The 16 bits of the value, bit 0 (least significant) at index 0.
    /// </summary>
    public static System.Collections.BitArray GetBits(this ushort value) {
        return new System.Collections.BitArray(new[] { (int)value }) { Length = 16 };
    }

    public static bool ToBoolean(this ushort value) {
        return value != 0;
    }

    public static string ToHexString(this ushort value) {
        return value.ToString("X4");
    }

    public static string ToHexString(this ushort value, int count) {
        return value.ToString("X" + count.ToString());
    }

    public static ushort WithBit(this ushort me, int bitPosition, bool value) {
        // Positions 16 and up shift outside the ushort cast, so the mask becomes 0. Setting is
        // then a no-op and clearing leaves the value unchanged.
        var mask = (ushort)(0x0001 << bitPosition);

        if (value)
            return (ushort)(me | mask);
        else
            return (ushort)(me & ~mask);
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
    public static ushort Wrap(this ushort value, ushort min, ushort max, bool inclusiveMaximum) {
        // Every ushort converts to double exactly, so only the double routine's result decides
        // rounding.
        return (ushort)DoubleExtensions.Wrap(value, min, max, inclusiveMaximum);
    }

    public static ushort WraparoundAdd(this ushort current, ushort value) {
        return (ushort)((current + value) % 0x10000);
    }

    /// <summary>
    /// The value 0xffff always orders before every other value. So 0xffff compared with 0 gives -1,
    /// and 0 compared with 0xffff gives +1. All other pairs compare numerically.
    /// </summary>
    public static int WraparoundCompareTo(this ushort current, ushort value) {
        if (current == value)
            return 0;

        if (current > value) {
            if (current == 0xffff)
                return -1;
            return +1;
        }

        // (current < value)
        if (value == 0xffff)
            return +1;

        return -1;
    }

    public static ushort WraparoundDecrement(this ushort current) {
        return current.WraparoundSubtract(1);
    }

    public static ushort WraparoundIncrement(this ushort current) {
        return current.WraparoundAdd(1);
    }

    public static ushort WraparoundSubtract(this ushort current, ushort value) {
        // Adding 65536 before the modulo keeps the int operand non-negative. So 0 minus 1 gives
        // 65535 and 5 minus 3 gives 2.
        const int uint16_count = 0x10000;
        return (ushort)((uint16_count + current - value) % uint16_count);
    }
}
