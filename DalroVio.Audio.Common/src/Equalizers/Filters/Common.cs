/*
 * Snaps frequencies to a logarithmic grid of 96 steps per octave, anchored so that index 319 is
 * 1000 Hz. It also steps frequencies along that grid through one shared ValueChanger, and converts
 * filter responses from radians and linear gain to wrapped degrees and decibels. CoerceFrequency
 * is a round trip through GetIndexFromFrequency and GetFrequencyFromIndex, and the changer uses
 * the same pair. Changing the anchor or OCTAVE_PARTS therefore shifts every snapped and stepped
 * value.
 */
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Windows.Globalization;
using System;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public static class Common
    {
        #region CLAMPING VALUES
        public const double MIN_INPUT = 10;
        public const double MAX_INPUT = 25000;

        public const int BASE_SAMPLES_COUNT = 1088;

        /// <summary>
        /// Equal to 180/pi; the next constant is pi/180.
        /// </summary>
        private const double FROM_RADIANTS_TO_DEGREES = 57.29577951308232;
        private const double FROM_DEGREES_TO_RADIANTS = 0.017453292519943295;
        /// <summary>
        /// Grid resolution: one index step multiplies a frequency by 2^(1/96), about 1.0072.
        /// </summary>
        public const double OCTAVE_PARTS = 96;

        public static ValueChanger<double> FrequencyChanger
        {
            get
            {
                return Instancer._Changer;
            }
        }

        /// <summary>
        /// Example: 1010 Hz gives index 320, which maps back to about 1007.2 Hz; the result is not
        /// rounded to whole hertz.
        /// </summary>
        public static double CoerceFrequency(double frequency)
        {
            double index = GetIndexFromFrequency(frequency);
            return GetFrequencyFromIndex(index);
        }

        public static double GetIndexFromFrequency(double frequency)
        {
            // Rounds to the nearest whole index, so 2000 Hz gives 319 + 96 = 415. Zero input
            // yields an infinite index and negative input NaN.
            return Math.Round(Math.Log(frequency * 0.001, 2) * OCTAVE_PARTS + 319);
        }

        public static double GetFrequencyFromIndex(double index)
        {
            return 1000 * Math.Pow(2, (index - 319) / OCTAVE_PARTS);
        }
        #endregion

        #region CONVERSIONS
        /// <summary>
        /// converts radiants to degrees and applies a wrapping in [-180,180]
        /// </summary>
        public static double ConvertToDegreesAndWrap(double value)
        {
            return WrapDegrees(ConvertToDegrees(value));
        }

        /// <summary>
        /// wraps a value expressed in degress in the [-180;180] range
        /// </summary>
        public static double WrapDegrees(double value)
        {
            return DoubleExtensions.Wrap(value, -180, 180);
        }

        /// <summary>
        /// wraps a value expressed in radiants in the [-pi;pi] range
        /// </summary>
        public static double WrapRadiants(double value)
        {
            return DoubleExtensions.Wrap(value, -Math.PI, Math.PI);
        }

        /// <summary>
        /// converts degrees to radiants
        /// </summary>
        public static double ConvertToRadiants(double degrees)
        {
            return degrees * FROM_DEGREES_TO_RADIANTS;
        }

        /// <summary>
        /// converts radiants to degrees
        /// </summary>
        public static double ConvertToDegrees(double radiants)
        {
            return radiants * FROM_RADIANTS_TO_DEGREES;
        }

        /// <summary>
        /// converts a value from linear scale to decibels
        /// </summary>
        public static double ConvertToDecibels(double value)
        {
            // Zero gives negative infinity and negative values give NaN, so a magnitude that can
            // reach zero must be clamped first, as CustomFIR does.
            return 20 * Math.Log10(value);
        }
        #endregion

        #region INNER_CLASSES
        private class InnerFrequencyChanger : ValueChanger<double>
        {
            /// <summary>
            /// Moves value by baseChange grid steps and rounds to whole hertz. When rounding lands
            /// back on value, as at low frequencies where one step is well below 1 Hz, it widens
            /// the move by one step in the same direction and retries. A zero baseChange is treated
            /// as a downward move. The loop also stops once the result is infinite or NaN.
            /// </summary>
            public override double ApplyChange(double value, double baseChange)
            {
                double newValue;
                double index = Common.GetIndexFromFrequency(value);
                double sign = (baseChange > 0) ? 1 : -1;
                do
                {
                    newValue = Math.Round(Common.GetFrequencyFromIndex(index + baseChange));
                    baseChange += sign;
                }
                while (newValue == value && !double.IsInfinity(newValue) && !double.IsNaN(newValue));
                return newValue;
            }
        }
        #endregion

        #region INSTANCERS
        private static class Instancer
        {
            /// <summary>
            /// The single changer instance handed out by FrequencyChanger.
            /// </summary>
            public static readonly ValueChanger<double> _Changer = new InnerFrequencyChanger();
        }
        #endregion
    }
}
