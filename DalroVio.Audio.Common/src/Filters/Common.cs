using DalroVio.Extensions;
using DalroVio.Generic;
using System;

namespace DalroVio.Audio.Common.Filters
{
    /// <summary>
    /// Audio Parametric and Crossover EQ common calculations
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Minimum input value.
        /// </summary>
        public const double MIN_INPUT = 10.0;

        /// <summary>
        /// Maximum input value.
        /// </summary>
        public const double MAX_INPUT = 25000.0;

        /// <summary>
        /// Samples count at normal quality.
        /// </summary>
        public const Int32 BASE_SAMPLES_COUNT = 1088;

        /// <summary>
        /// Convert factor from radiants to degrees.
        /// </summary>
        private const double FROM_RADIANTS_TO_DEGREES = 180.0 / Math.PI;

        /// <summary>
        /// Convert factor from degrees to radiants.
        /// </summary>
        private const double FROM_DEGREES_TO_RADIANTS = Math.PI / 180.0;

        /// <summary>
        /// Number of samples per octave.
        /// </summary>
        public const double OCTAVE_PARTS = 96;

        /// <summary>
        /// Gets a value changer for kHz frequencies.
        /// </summary>
        public static ValueChanger<Double> FrequencyChanger
        {
            get { return Instancer._Changer; }
        }

        /// <summary>
        /// Returns an approximated value to the nearest not null sample index.
        /// </summary>
        /// <param name="frequency">The frequency value.</param>
        /// <returns>A not null sample approximated value.</returns>
        public static double CoerceFrequency(double frequency)
        {
            // Rounding to a whole index snaps to the sample grid: 1000 Hz maps to index 319 and
            // back to exactly 1000.
            double index = GetIndexFromFrequency(frequency);
            return GetFrequencyFromIndex(index); // The invert (which is a not null value).
        }

        /// <summary>
        /// Calculates the sample index.
        /// </summary>
        /// <param name="frequency">The frequency value.</param>
        /// <returns>The sample index.</returns>
        public static double GetIndexFromFrequency(double frequency)
        {
            // 96 indexes per octave, with index 319 at 1 kHz: 2000 Hz gives 415 and 500 Hz gives
            // 223. Zero or negative frequencies give an infinite or NaN index.
            return Math.Round(Math.Log(frequency * 0.001, 2) * OCTAVE_PARTS + 319);
        }

        /// <summary>
        /// Calculates the frequency from the sample index.
        /// </summary>
        /// <param name="index">The sample index.</param>
        /// <returns>The frequency.</returns>
        public static double GetFrequencyFromIndex(double index)
        {
            // Inverse of GetIndexFromFrequency without rounding, so a fractional index yields a
            // frequency between grid points.
            return 1000.0 * Math.Pow(2, (index - 319) / OCTAVE_PARTS);
        }

        /// <summary>
        /// Converts value from radiants to degrees and wraps the result between -180 and 180 degrees.
        /// </summary>
        /// <param name="value">Radiants value.</param>
        /// <returns>Wrapped degrees value.</returns>
        public static Double ConvertToDegreesAndWrap(Double value)
        {
            return WrapDegrees(ConvertToDegrees(value));
        }

        /// <summary>
        /// Wraps a value between -180 and 180 degrees.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <returns>Wrapped value.</returns>
        public static Double WrapDegrees(Double value)
        {
            // Behaviour exactly at ±180 follows the Wrap extension, which is not shown here.
            return value.Wrap(-180, 180);
        }

        /// <summary>
        /// Wraps a value between -PI and PI radiants.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <returns>Wrapped value.</returns>
        public static Double WrapRadiants(Double value)
        {
            return value.Wrap(-System.Math.PI, System.Math.PI);
        }

        /// <summary>
        /// Converts from degrees to radiants.
        /// </summary>
        /// <param name="degrees">Degrees value.</param>
        /// <returns>Radiants value.</returns>
        public static Double ConvertToRadiants(Double degrees)
        {
            return degrees * FROM_DEGREES_TO_RADIANTS;
        }

        /// <summary>
        /// Converts from radiants to degrees.
        /// </summary>
        /// <param name="radiants">Degrees value.</param>
        /// <returns>Degrees value.</returns>
        public static Double ConvertToDegrees(Double radiants)
        {
            return radiants * FROM_RADIANTS_TO_DEGREES;
        }

        /// <summary>
        /// Converts from linear to decibels.
        /// </summary>
        /// <param name="value">Linear value.</param>
        /// <returns>Decibels value.</returns>
        public static Double ConvertToDecibels(Double value)
        {
            // Amplitude ratio to dB: 2 gives about 6.02 dB, 0.5 about -6.02 dB, and 0 gives
            // negative infinity.
            return 20 * Math.Log10(value);
        }

        /// <summary>
        /// Class that manages the safe changing of kHz frequencies.
        /// </summary>
        private class InnerFrequencyChanger : ValueChanger<Double>
        {
            /// <summary>
            /// Performs the change to the value.
            /// This method will try to change the kHz value and adjust it to a value defined by the formula to generate samples in the audio charts.
            /// </summary>
            /// <param name="value">The value to change.</param>
            /// <param name="baseChange">The change to apply to the value.</param>
            /// <returns>The change applied to the value.</returns>
            public override Double ApplyChange(Double value, Double baseChange)
            {
                Double newValue;

                Double currentIndex = Common.GetIndexFromFrequency(value);
                // Each retry widens the step by one index in the direction of the change, so small
                // frequencies that round to the same whole Hz still move.
                Double increment = baseChange > 0 ? 1 : -1;

                do
                {
                    // The result is rounded to whole Hz, so close grid points can collapse to the
                    // current value; the loop retries until the value changes.
                    newValue = Math.Round(Common.GetFrequencyFromIndex(currentIndex + baseChange));
                    baseChange += increment;
                }
                while (newValue == value && !double.IsInfinity(currentIndex) && !double.IsInfinity(newValue) && !double.IsNaN(newValue));

                return newValue;
            }
        }

        /// <summary>
        /// This class stores the instance shared by the entire application.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Stores the instance shared by the entire application.
            /// </summary>
            internal static readonly ValueChanger<Double> _Changer = new InnerFrequencyChanger();
        }
    }
}
