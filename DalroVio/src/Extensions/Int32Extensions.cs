/*
 * Integer helpers: lazy ranges for loops, bit tests and edits, parity, hex formatting, a TimeSpan
 * in seconds, range wrapping through the double Wrap, and an increment that wraps to zero.
 */
using System.Runtime.CompilerServices;

namespace DalroVio.Extensions;
public static class Int32Extensions
{
	public static IEnumerable<int> Enumerate(this int count) {
		return Enumerate(count, 0);
	}

	/// <summary>
	/// Lazily yields count consecutive numbers starting at startIndex: 3.Enumerate(5) gives 5, 6,
	/// 7, and a count of zero or less yields nothing.
	/// </summary>
	public static IEnumerable<int> Enumerate(this int count, int startIndex) {
		for (var i = startIndex; i < startIndex + count; i++) {
			yield return i;
		}
	}

	public static bool IsBitOn(this int me, int bitPosition) {
		int mask = 1 << bitPosition;
		return (me & mask) != 0;
	}

	/// <summary>
	/// The number as a span of seconds.
	/// </summary>
	public static TimeSpan Seconds(this int seconds) {
		return TimeSpan.FromSeconds(seconds);
	}

	public static bool IsEven(this int n) {
		return !n.IsOdd();
	}

	/// <summary>
	/// Tests for a nonzero remainder rather than for 1, so negative odd numbers, whose remainder is
	/// -1, also count as odd.
	/// </summary>
	public static bool IsOdd(this int n) {
		return n % 2 != 0;
	}

	/// <summary>
	/// The 32 bits of the value, bit 0 (least significant) at index 0.
	/// </summary>
	public static System.Collections.BitArray GetBits(this int value) {
		return new System.Collections.BitArray(new[] { value });
	}

	public static bool ToBoolean(this int value) {
		return value != 0;
	}

	public static string ToHexString(this int value) {
		// X8 gives eight digits; negative values print in two's complement, so -1 gives FFFFFFFF.
		return value.ToString("X8");
	}

	public static string ToHexString(this int value, int count) {
		return value.ToString("X" + count);
	}

	public static int WithBit(this int me, int bitPosition, bool value) {
		int mask = 1 << bitPosition;
		if (value) {
			return me | mask;
		} else {
			return me & ~mask;
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int Wrap(this int value, int min, int max, bool inclusiveMaximum) {
		return (int)DoubleExtensions.Wrap(value, min, max, inclusiveMaximum);
	}

	public static int WraparoundIncrement(this int current) {
		// int.MaxValue goes to 0 instead of overflowing to int.MinValue, so non-negative input
		// never produces a negative result.
		return current == int.MaxValue ? 0 : current += 1;
	}
}
