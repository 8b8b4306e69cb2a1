/*
 * Float versions of the DoubleExtensions helpers: each widens its arguments to double, runs the
 * double method, and narrows a numeric result back to float. Comparisons therefore use the double
 * tolerance of IsCloseTo. Unlike the double version, Wrap here has no default for
 * inclusiveMaximum.
 */
using System.Runtime.CompilerServices;

namespace DalroVio.Extensions
{
    public static class FloatExtensions
    {
        public static bool IsBetween(this float currentValue, float min, float max)
            => DoubleExtensions.IsBetween(currentValue, min, max);


        public static bool IsBetweenDelta(this float currentValue, float referenceValue, float delta)
        => DoubleExtensions.IsBetweenDelta(currentValue, referenceValue, delta);


        /// <summary>
        /// The float multiple is widened exactly, so 0.1f arrives as slightly more than 0.1, and
        /// the product carries that offset before narrowing.
        /// </summary>
        public static float RoundToMultiple(this float current, float multiple)
            => (float)DoubleExtensions.RoundToMultiple(current, multiple);

        public static float RoundToNextMultiple(this float current, float multiple)
            => (float)DoubleExtensions.RoundToNextMultiple(current, multiple);

        public static float RoundToPreviousMultiple(this float current, float multiple)
            => (float)DoubleExtensions.RoundToPreviousMultiple(current, multiple);

        /// <summary>
        /// Wraps this value at a minimum and maximum.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Wrap(this float value,
        float min,
        float max,
        bool inclusiveMaximum)
            => (float)DoubleExtensions.Wrap(value, min, max, inclusiveMaximum);
    }
}
