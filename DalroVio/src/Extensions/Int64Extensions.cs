/*
 * Wraps a long into a range by passing it through the double Wrap and casting the result back.
 */
using System.Runtime.CompilerServices;

namespace DalroVio.Extensions;
public static class Int64Extensions
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static long Wrap(this long value, long min, long max, bool inclusiveMaximum) {
		return (long)DoubleExtensions.Wrap(value, min, max, inclusiveMaximum);
	}
}
