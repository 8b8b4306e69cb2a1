/*
 * Floating-point helpers for doubles: wrapping a value into a range, rounding to a multiple or to
 * a number of decimals, and tolerant comparisons. The ordering and range tests combine a plain
 * comparison with IsCloseTo, whose tolerance grows with both operands. IsZero and IsOne instead
 * use EPSILON as a fixed absolute bound.
 */
namespace DalroVio.Extensions
{
    public static class DoubleExtensions
    {
        private const double EPSILON = 2.220446049250313e-16;

        /// <summary>
        /// Wraps this value at a minimum and maximum.
        /// </summary>
        public static double Wrap(this double value, double min, double max, bool inclusiveMaximum = false)
        {
            // A zero-width range leaves nothing to wrap into, so min is returned for every input
            // and no modulo by zero is taken.
            var wrapRange = max - min;
            if (wrapRange == 0.0)
            {
                return min;
            }

            // C# % keeps the sign of the dividend, so with min 0 and max 360, -30 stays -30 here
            // and becomes 330 after the shift below, while 370 gives 10.
            var wrapped = (value - min) % wrapRange;
            if (wrapped < 0.0)
            {
                return wrapped + wrapRange + min;
            }
            else if (wrapped == 0.0 && inclusiveMaximum && value >= max)
            {
                // With inclusiveMaximum, 360 and 720 give 360 for min 0 and max 360, but 0 still
                // gives 0 because it is below max; without the flag, every multiple maps to min.
                return max;
            }

            return wrapped + min;
        }

        public static double RoundToMultiple(this double current, double multiple)
        {
            // Math.Round without a mode rounds halves to even, so 12.5 with multiple 5 gives 2.5 →
            // 2 → 10. A zero multiple gives NaN.
            return Math.Round(current / multiple) * multiple;
        }

        public static double RoundToNextMultiple(this double current, double multiple)
        {
            var value = current.RoundToMultiple(multiple);
            // Nearest rounding may land below current; one step up fixes that, so 7 with 5 rounds
            // to 5 and then becomes 10.
            if (value < current)
            {
                value += multiple;
            }
            return value;
        }

        public static double RoundToPreviousMultiple(this double current, double multiple)
        {
            var value = current.RoundToMultiple(multiple);
            if (value > current)
            {
                value -= multiple;
            }
            return value;
        }

        #region Round
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static double Round(this double current) => Math.Round(current);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static double Round(this double current, int decimals) => Math.Round(current, decimals);

        public static double RoundFloor(this double current, int decimals)
        {
            var power = Math.Pow(10, decimals);
            return Math.Floor(current * power) / power;
        }

        public static double RoundCeiling(this double current, int decimals)
        {
            var power = Math.Pow(10, decimals);
            return Math.Ceiling(current * power) / power;
        }
        #endregion Round

        #region EqualityAndComparisons
        //https://floating-point-gui.de/errors/comparison/
        public static bool IsCloseTo(this double currentValue, double value)
        {
            if (currentValue == value) // Usual case.
            { return true; }

            // The added 10 keeps the tolerance from shrinking to zero near zero; for operands near
            // 1 it is about 12 times EPSILON.
            double delta = (Math.Abs(currentValue) + Math.Abs(value) + 10) * EPSILON;
            double diff = currentValue - value;

            return -delta < diff && diff < delta;
        }

        public static bool IsEqual(this double currentValue, double state2, int precision)
        {
            double epsilon = Math.Pow(10, -precision);
            if (Math.Abs(currentValue - state2) > epsilon)
            { return false; }

            return true;
        }

        public static bool GreaterThan(this double currentValue, double value)
        {
            return currentValue > value && !currentValue.IsCloseTo(value);
        }

        public static bool GreaterThanOrCloseTo(this double currentValue, double value)
        {
            // !(a <= b) is true when a > b and also when either operand is NaN, because every NaN
            // comparison is false.
            return !(currentValue <= value) || currentValue.IsCloseTo(value);
        }

        public static bool IsBetweenZeroAndOne(this double currentValue)
        {
            return currentValue.GreaterThanOrCloseTo(0) && currentValue.LessThanOrCloseTo(1);
        }

        public static bool IsBetween(this double currentValue, double min, double max)
        {
            // Swapped bounds are accepted, so IsBetween(5, 10, 0) is tested as 0 to 10, with both
            // ends inclusive within tolerance.
            if (min > max)
            {
                return currentValue.GreaterThanOrCloseTo(max) && currentValue.LessThanOrCloseTo(min);
            }
            else
            {
                return currentValue.GreaterThanOrCloseTo(min) && currentValue.LessThanOrCloseTo(max);
            }
        }

        public static bool IsBetweenDelta(this double currentValue, double referenceValue, double delta)
        {
            return currentValue.IsBetween(referenceValue - delta, referenceValue + delta);
        }

        public static bool IsOne(this double currentValue)
        {
            return Math.Abs(currentValue - 1) < EPSILON;
        }

        public static bool IsZero(this double currentValue)
        {
            return Math.Abs(currentValue) < EPSILON;
        }

        public static bool LessThan(this double currentValue, double value)
        {
            return currentValue < value && !currentValue.IsCloseTo(value);
        }

        public static bool LessThanOrCloseTo(this double currentValue, double value)
        {
            return !(currentValue >= value) || currentValue.IsCloseTo(value);
        }
        #endregion EqualityAndComparisons

        /// <summary>
        /// Extracts the number of decimal indicated by the double type
        /// </summary>
        public static byte GetPrecision(this double number)
        {
            // decimal.GetBits returns four ints, and the fourth holds the scale in bits 16 to 23,
            // which is byte 2 on a little-endian machine. For example, 1.25 gives 2. NaN,
            // infinities and values outside the decimal range throw OverflowException in the cast.
            return BitConverter.GetBytes(decimal.GetBits((decimal)number)[3])[2];
        }
    }
}
