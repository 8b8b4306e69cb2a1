using System;
using System.Linq;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Generic;
using DalroVio.Entities.Components;
using System.Numerics;
using DalroVio.Graphics;
using DalroVio.Entities;
using DalroVio.Wrapper.Audio.KDSPSupport;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Equalizers.Filters.Helpers
{
    /// <summary>
    /// Static class for <see cref="CrossoverFilter"/> utilities
    /// </summary>
    public static class Crossover
    {
        #region Variables/Properties

        /// <summary>
        /// The maximum allowed frequency value.
        /// </summary>
        public const double MAX_FREQUENCY = 20900;
        /// <summary>
        /// The minimum allowed frequency value.
        /// </summary>
        public const double MIN_FREQUENCY = 10;
        /// <summary>
        /// The minimum allowed frequency value for FIRs.
        /// </summary>
        public const double MIN_FIR_FREQUENCY = 400;
        /// <summary>
        /// The maximum allowed slope value.
        /// </summary>
        public const double MAX_SLOPE = 48;
        /// <summary>
        /// The minimum allowed slope value.
        /// </summary>
        public const double MIN_SLOPE = 6;

        /// <summary>
        /// Gets the instance of the default frequency coercer.
        /// </summary>
        public static DoubleChangeableValueCoercer FrequencyCoercer
        {
            get { return Instancer._FrequencyCoercer; }
        }
        /// <summary>
        /// Gets the instance of the default FIR filters frequency coercer.
        /// </summary>
        public static DoubleChangeableValueCoercer FIRFrequencyCoercer
        {
            get { return Instancer._FIRFrequencyCoercer; }
        }
        /// <summary>
        /// Gets the instance of the default slope coercer.
        /// </summary>
        public static DoubleChangeableValueCoercer SlopeCoercer
        {
            get { return Instancer._SlopeCoercer; }
        }
        /// <summary>
        /// Gets the instance of the default linkwitz riley slope coercer.
        /// </summary>
        public static DoubleChangeableValueCoercer LinkwitzRileySlopeCoercer
        {
            get { return Instancer._LinkwitzRileySlopeCoercer; }
        }
        #endregion

        #region Methods

        #region Coefficient Methods
        /// <summary>
        /// Gets a new instance of <see cref="IFilterCoefficients"/> 
        /// for a Crossover filter, based on the passed parameters.
        /// </summary>
        /// <param name="alignment">The alignment kind.</param>
        /// <param name="kind">The kind of filter.</param>
        /// <param name="frequency">The frequency parameter.</param>
        /// <param name="slope">The slope parameter.</param>
        /// <returns></returns>
        public static IFilterCoefficients GetCoefficients(
            CrossoverFilterAlignment alignment, CrossoverFilterKind kind, double frequency, double slope)
        {
            return new CrossoverCoefficients(alignment, kind, frequency, slope);
        }
        #endregion

        #region Pivot Methods

        /// <summary>
        /// Determines if a given pivot type can be converted
        /// to parameters by <see cref="TryGetParamsFromPivot"/>
        /// </summary>
        public static bool IsPivotTypeSupported(
            CrossoverFilterAlignment alignment,
            PivotType pivotType)
        {
            switch (alignment)
            {
                case CrossoverFilterAlignment.Bessel:
                case CrossoverFilterAlignment.Butterworth:
                case CrossoverFilterAlignment.Linkwitz:
                case CrossoverFilterAlignment.CompoundLinear:
                case CrossoverFilterAlignment.LinearPhase:
                    switch (pivotType)
                    {
                        case PivotType.Corner:
                            return true;
                        default:
                            return false;
                    }
            }
            // Alignments not listed have no supported pivot.
            return false;
        }
        /// <summary>
        /// Gets a <see cref="Point"/> from the passed parameters.
        /// </summary>
        /// <param name="pivotType">The kind of pivot.</param>
        /// <param name="alignment">The alignment kind.</param>
        /// <param name="kind">The kind of filter.</param>
        /// <param name="frequency">The frequency.</param>
        /// <param name="slope">The slope.</param>
        /// <param name="pivot">Outputs the pivot, if it was possible to extract one from the passed parameters.</param>
        /// <returns>Whether a safe pivot was extracted from the passed parameters.</returns>
        public static bool TryGetPivotFromParams(
            PivotType pivotType,
            CrossoverFilterAlignment alignment,
            CrossoverFilterKind kind,
            double frequency,
            double slope,
            out Point pivot)
        {
            switch (alignment)
            {
                case CrossoverFilterAlignment.Bessel:
                case CrossoverFilterAlignment.Butterworth:
                case CrossoverFilterAlignment.Linkwitz:
                case CrossoverFilterAlignment.CompoundLinear:
                case CrossoverFilterAlignment.LinearPhase:
                    switch (pivotType)
                    {
                        case PivotType.Corner:
                            // The corner pivot sits at the cutoff frequency on the 0 dB line; the
                            // slope does not change it.
                            pivot = new Point(frequency, 0);
                            return true;
                    }
                    break;
            }
            pivot = default(Point);
            return false;
        }
        /// <summary>
        /// Sets designed parameters from the pivot of the passed pivot.
        /// </summary>
        /// <param name="pivotType">The kind of pivot to consider.</param>
        /// <param name="alignment">The alignment kind.</param>
        /// <param name="kind">The cutoff filter to balance the pivot with.</param>
        /// <param name="pivot">The pivot.</param>
        /// <param name="frequency">To be set to the new frequency.</param>
        /// <param name="slope">To be set to the new slope.</param>
        /// <returns></returns>
        public static bool TryGetParamsFromPivot(PivotType pivotType,
            CrossoverFilterAlignment alignment,
            CrossoverFilterKind kind, Point pivot, ref double frequency, ref double slope)
        {
            switch (alignment)
            {
                case CrossoverFilterAlignment.Bessel:
                case CrossoverFilterAlignment.Butterworth:
                case CrossoverFilterAlignment.Linkwitz:
                case CrossoverFilterAlignment.CompoundLinear:
                case CrossoverFilterAlignment.LinearPhase:
                    switch (pivotType)
                    {
                        case PivotType.Corner:
                            // Only the frequency follows the pivot; slope stays as the caller
                            // passed it.
                            frequency = pivot.X;
                            return true;
                        default:
                            return false;
                    }
            }
            return false;
        }
        #endregion

        #region Coercers
        /// <summary>
        /// Coerces a frequency to its valid value and rounds it to the integer
        /// value first.
        /// </summary>
        /// <returns></returns>
        public static double CoerceFrequency(double frequency)
        {
            // Snaps to the 96-per-octave grid, then clamps, then rounds to whole hertz. A clamped
            // bound may lie off the grid.
            return Math.Round(Common.CoerceFrequency(frequency).Clamp(MIN_FREQUENCY, MAX_FREQUENCY));
        }
        /// <summary>
        /// Coerces the slope to the given minimum and maximum, and rounds it to the chosen multiple.
        /// </summary>
        /// <param name="alignment"></param>
        /// <param name="slope"></param>
        /// <param name="maximum"></param>
        /// <param name="minimum"></param>
        /// <returns></returns>
        public static double CoerceSlope(CrossoverFilterAlignment alignment, double slope, double maximum = MAX_SLOPE, double minimum = MIN_SLOPE)
        {
            switch (alignment)
            {
                case CrossoverFilterAlignment.Linkwitz:
                    // Linkwitz slopes come in 12 dB steps, so the lower bound doubles. The default
                    // minimum 6 gives 12.
                    return slope.RoundToMultiple(12).Clamp(2 * minimum, maximum);
                default:
                    return slope.RoundToMultiple(6).Clamp(minimum, maximum);
            }
        }
        #endregion
        #endregion

        #region Classes

        private static class Instancer
        {
            internal static readonly DoubleChangeableValueCoercer 
                _FrequencyCoercer = new InnerFrequencyCoercer();
            internal static readonly DoubleChangeableValueCoercer 
                _FIRFrequencyCoercer = new InnerFIRFrequencyCoercer();
            internal static readonly DoubleChangeableValueCoercer 
                _SlopeCoercer = new InnerSlopeCoercer();
            internal static readonly DoubleChangeableValueCoercer 
                _LinkwitzRileySlopeCoercer = new InnerLinkwitzRileySlopeCoercer();
        }
        private class InnerFIRFrequencyCoercer : DoubleChangeableValueCoercer
        {
            /// <summary>
            /// The minimum is the 400 Hz limit after snapping and rounding, so it is a reachable
            /// coerced value.
            /// </summary>
            public InnerFIRFrequencyCoercer() : base(Math.Round(CoerceFrequency(MIN_FIR_FREQUENCY)), MAX_FREQUENCY, 1, 10)
            {
            }
            public override double Coerce(double value, object parameter)
            {
                // Values under the minimum go straight to it and skip snapping, so a coerced value
                // never falls below the limit.
                return (value < Minimum) ? Minimum : Math.Round(CoerceFrequency(value));
            }
        }
        private class InnerFrequencyCoercer : DoubleChangeableValueCoercer
        {
            public InnerFrequencyCoercer():base(MIN_FREQUENCY, MAX_FREQUENCY, 1, 10)
            {

            }
            public override double Coerce(double value, object parameter)
            {
                return CoerceFrequency(value);
            }
        }
        /// <summary>
        /// Represents a slope coercer with 6dB precision, that
        /// is tolerant on odd numbers.
        /// </summary>
        public class InnerSlopeCoercer : DoubleChangeableValueCoercer
        {
            /// <summary>
            /// Creates a new instance of <see cref="InnerSlopeCoercer"/>.
            /// </summary>
            /// <param name="maximum"></param>
            /// <param name="minimum"></param>
            public InnerSlopeCoercer(double maximum = MAX_SLOPE, double minimum = MIN_SLOPE) : base(minimum, maximum, 6, 12) { }

            /// <summary>
            /// Coerces the given value to a multiple of 6 within the allowed range.
            /// </summary>
            /// <param name="value"></param>
            /// <param name="parameter"></param>
            /// <returns></returns>
            public override double Coerce(double value, object parameter)
            {
                // Bessel is passed only to select the 6 dB rounding branch. The minimum is the
                // MIN_SLOPE default and not the Minimum given to the constructor.
                return CoerceSlope(CrossoverFilterAlignment.Bessel, value, Maximum);
            }
        }
        /// <summary>
        /// Represents a linkwitz riley slope coercer with 12-dB precision, that
        /// is tolerant on odd numbers.
        /// </summary>
        public class InnerLinkwitzRileySlopeCoercer : DoubleChangeableValueCoercer
        {
            /// <summary>
            /// Creates a new instance of <see cref="InnerLinkwitzRileySlopeCoercer"/>.
            /// </summary>
            /// <param name="maximum"></param>
            /// <param name="minimum"></param>
            public InnerLinkwitzRileySlopeCoercer(double maximum = MAX_SLOPE, double minimum = 2 * MIN_SLOPE) : base(minimum, maximum, 12, 24) { }

            /// <summary>
            /// Coerces the given value to a multiple of 12 within the allowed range.
            /// </summary>
            /// <param name="value"></param>
            /// <param name="parameter"></param>
            /// <returns></returns>
            public override double Coerce(double value, object parameter)
            {
                // MIN_SLOPE is passed because CoerceSlope doubles the minimum for Linkwitz. The
                // constructor's minimum does not reach this call.
                return CoerceSlope(CrossoverFilterAlignment.Linkwitz, value, Maximum, MIN_SLOPE);
            }
        }
        /// <summary>
        /// Describes the set of coefficients for a crossover
        /// filter.
        /// </summary>
        private class CrossoverCoefficients : IFilterCoefficients
        {
            #region Variables/Properties
            private readonly double[] m_coefficients;
            private readonly CrossoverFilterAlignment m_alignment;
            #endregion

            #region Constructors
            public CrossoverCoefficients(
                CrossoverFilterAlignment alignment, CrossoverFilterKind kind, double frequency, double slope)
            {
                // Each filter order adds 6 dB per octave, and a partial step rounds up. For
                // example, slope 18 gives order 3 and slope 20 gives order 4.
                int order = (int)Math.Ceiling(slope / 6);
                if (alignment == CrossoverFilterAlignment.LinearPhase && kind == CrossoverFilterKind.HP)
                {
                    // A linear phase high-pass uses CompoundLinear coefficients. The swap is
                    // stored so that the response later uses the same alignment.
                    alignment = CrossoverFilterAlignment.CompoundLinear;
                }
                // The enum values are passed as ints, so their numbering must match what the
                // native library expects.
                m_coefficients = KdspDll.Crossover.CalculateCoefficients((int)alignment, (int)kind, frequency, order);
                m_alignment = alignment;
            }
            #endregion

            #region Methods
            public void GetOutputSamples(double frequency, out double magnitude, out double phase)
            {
                KdspDll.Crossover.GetOutputSamples((int)m_alignment, m_coefficients, frequency, out magnitude, out phase);
                // The native call gives a linear magnitude and a phase in radians; both are turned
                // into display units here.
                magnitude = Common.ConvertToDecibels(magnitude);
                phase = Common.ConvertToDegreesAndWrap(phase);
            }
            #endregion
        }
        #endregion
    }
}
