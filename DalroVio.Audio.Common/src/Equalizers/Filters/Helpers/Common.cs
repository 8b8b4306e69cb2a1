using System;
using System.Linq;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Generic;
using DalroVio.Entities.Components;
using System.Numerics;
using DalroVio.Graphics;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Equalizers.Filters.Helpers
{
    /// <summary>
    /// Static class for filter common functionalities.
    /// </summary>
    public static class Common
    {
        #region Variables/Properties
        /// <summary>
        /// Minimum input frequency
        /// </summary>
        public const double MIN_INPUT = 10;
        /// <summary>
        /// Maximum input frequency
        /// </summary>
        public const double MAX_INPUT = 25000;

        /// <summary>
        /// The number of samples for each computed filter output.
        /// </summary>
        public const int BASE_SAMPLES_COUNT = 1088;
        /// <summary>
        /// Named constants avoid dividing by PI on every conversion.
        /// </summary>
        private const double FROM_RADIANTS_TO_DEGREES = (180d / Math.PI);
        private const double FROM_DEGREES_TO_RADIANTS = (Math.PI / 180d);
        public const double OCTAVE_PARTS = 96;


        #region Specialized
        public static ValueChanger<double> FrequencyChanger
        {
            get { return Instancer._Changer; }
        }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Coerces a frequency in a valid one
        /// </summary>
        /// <param name="frequency">The frequency to coerce</param>
        /// <returns></returns>
        public static double CoerceFrequency(double frequency)
        {
            return GetFrequencyFromIndex(GetIndexFromFrequency(frequency));
        }
        /// <summary>
        /// Calculate the index for a specified frequency.
        /// </summary>
        /// <param name="frequency"></param>
        /// <returns></returns>
        public static double GetIndexFromFrequency(double frequency)
        {
            // Maps a frequency to a grid of 96 steps per octave, with 1000 Hz at index 319. For
            // example, 2000 Hz gives 415. Zero or negative frequencies give a non-finite index.
            return Math.Round((Math.Log(frequency * 0.001, 2) * OCTAVE_PARTS) + 319);
        }
        /// <summary>
        /// Gets the frequency from a specific index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static double GetFrequencyFromIndex(double index)
        {
            // Inverse of GetIndexFromFrequency; a fractional index gives a frequency between grid
            // points.
            return 1000d * Math.Pow(2, (index - 319)/ OCTAVE_PARTS);
        }
        /// <summary>
        /// Converts the given radiants to degrees and wraps
        /// them to a value between -180; 180.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double ConvertToDegreesAndWrap(double value)
        {
            return WrapDegrees(ConvertToDegrees(value));
        }
        /// <summary>
        /// Wraps the given degrees to a value
        /// between -180; 180, maintaining
        /// the original difference from the lower boundary modulo of the new range.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double WrapDegrees(double value)
        {
            // Wrap is a library extension; its behaviour at exactly -180 or 180 is defined there.
            return value.Wrap(-180, 180);
        }
        /// <summary>
        /// Wraps the given radiants to a value
        /// between -PI; PI, maintaining
        /// the original difference from the lower boundary modulo of the new range.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double WrapRadiants(double value)
        {
            return value.Wrap(-Math.PI, Math.PI);
        }
        /// <summary>
        /// Converts to radiants a value expressed in degrees
        /// </summary>
        /// <param name="degrees"></param>
        /// <returns></returns>
        public static double ConvertToRadiants(double degrees)
        {
            return degrees * FROM_DEGREES_TO_RADIANTS;
        }
        /// <summary>
        /// Convert to degrees a value expressed in radiants.
        /// </summary>
        /// <param name="radiants"></param>
        /// <returns></returns>
        public static double ConvertToDegrees(double radiants)
        {
            return radiants * FROM_RADIANTS_TO_DEGREES;
        }
        /// <summary>
        /// Converts a magnitude value in decibel scale
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double ConvertToDecibels(double value)
        {
            // This is the amplitude ratio, hence the factor 20. A value of 0 gives negative
            // infinity.
            return 20 * Math.Log10(value);
        }
        #endregion

        #region Classes
        private static class Instancer
        {
            /// <summary>
            /// The nested holder class creates the changer the first time FrequencyChanger is read.
            /// </summary>
            internal static readonly ValueChanger<double> _Changer = new InnerFrequencyChanger();
        }
        private class InnerFrequencyChanger : ValueChanger<double>
        {
            /// <summary>
            /// Moves value by baseChange grid steps and rounds to whole hertz. On the low grid
            /// several steps round to the same integer, so the step grows by one until the result
            /// differs from value.
            /// </summary>
            public override double ApplyChange(double value, double baseChange)
            {
                double res;
                double index = GetIndexFromFrequency(value);
                // A zero change counts as downward, so the loop still ends up moving the
                // frequency.
                double sign = (baseChange > 0) ? 1 : -1;

                do
                {
                    res = Math.Round(GetFrequencyFromIndex(index + baseChange));
                    baseChange += sign;
                } while (res == value && !double.IsInfinity(index) && !double.IsInfinity(res) && !double.IsNaN(res));

                return res;
            }
        }
        #endregion
    }
}
