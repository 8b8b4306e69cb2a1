/*
 * Defines how a numeric axis maps values to a scale and splits a range into evenly spaced steps.
 * Default is a linear provider whose transforms return their input, and Log10 comes from a
 * separate type. SafeCount turns a raw step count into a bounded int.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio
{
    public abstract class ScaleProvider
    {
        public abstract double Transform(double value);
        public abstract double AntiTransform(double value);

        public abstract int GetCountFromPass(double minimum, double maximum, double pass);
        public abstract double GetPassFromCount(double minimum, double maximum, int count);

        public abstract double GenerateValue(double baseValue, int index, double pass);

        static class Instancer
        {
            private sealed class ReferenceScaleConverter : ScaleProvider
            {
                public override double Transform(double value) => value;

                public override double AntiTransform(double value) => value;

                public override int GetCountFromPass(double minimum, double maximum, double pass)
                {
                    if (pass <= 0
                        || double.IsNaN(pass)
                        || double.IsInfinity(pass)
                        || double.IsNaN(minimum)
                        || double.IsNaN(maximum))
                        return 0;

                    // Example: minimum 0, maximum 10 and pass 3 give ceil(3.33) + 1 = 5 values,
                    // which GenerateValue produces as 0, 3, 6, 9, 12.
                    return SafeCount(Math.Ceiling((maximum - minimum) / pass) + 1);
                }

                public override double GetPassFromCount(double minimum, double maximum, int count)
                {
                    // Count 5 from 0 to 10 gives 2.5; count 1 divides by zero, giving an infinite
                    // result, or NaN when minimum equals maximum.
                    return (maximum - minimum) / (count - 1d);
                }

                public override double GenerateValue(double baseValue, int index, double pass) => baseValue + index * pass;
            }

            internal static readonly ScaleProvider _Default = new ReferenceScaleConverter();
            internal static readonly ScaleProvider _Log10 = new ScaleProviders.Log10ScaleProvider();
        }

        public static ScaleProvider Default => Instancer._Default;

        public static ScaleProvider Log10 => Instancer._Log10;

        protected static int SafeCount(double rawCount)
        {
            // NaN and non-positive counts become 0, counts at or above int.MaxValue are clamped,
            // and fractions are truncated.
            if (double.IsNaN(rawCount) || rawCount <= 0)
                return 0;

            if (rawCount >= int.MaxValue)
                return int.MaxValue;

            return ((int)rawCount);
        }
    }
}
