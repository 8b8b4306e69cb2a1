/*
 * Bit tests, bit edits, hex formatting and range wrapping for 16-bit integers; Wrap passes the
 * value through the double Wrap and casts the result back.
 */
using System.Runtime.CompilerServices;

namespace DalroVio.Extensions;
public static class Int16Extensions
{
	public static bool IsBitOn(this short me, int bitPosition) {
		int mask = 1 << bitPosition;
		return (me & mask) != 0;
	}

	public static bool ToBoolean(this short value) {
		return value != 0;
	}

	public static string ToHexString(this short value) {
		// X4 pads to four hex digits; negative values print in two's complement, so -1 gives FFFF.
		return value.ToString("X4");
	}

	public static string ToHexString(this short value, int count) {
		return value.ToString("X" + count);
	}

	/// <summary>
	/// Sets or clears one bit and returns the new value: WithBit(5, 1, true) gives 7 and WithBit(5,
	/// 0, false) gives 4.
	/// </summary>
	public static short WithBit(this short me, int bitPosition, bool value) {
		short mask = (short)(1 << bitPosition);
		if (value) {
			return (short)(me | mask);
		} else {
			return (short)(me & ~mask);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static short Wrap(this short value, short min, short max, bool inclusiveMaximum) {
		return (short)DoubleExtensions.Wrap(value, min, max, inclusiveMaximum);
	}
}
