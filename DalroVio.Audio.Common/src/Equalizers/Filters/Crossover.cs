using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Windows.Globalization;
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    /// <summary>
    /// Crossover filter maths. Response coefficients and samples come from the native KDSP library.
    /// </summary>
    public static class Crossover
    {
        #region CLAMPING VALUES & DEFAULTS
        public const double MAX_FREQUENCY = 24675;
        public const double MIN_FREQUENCY = 10;
        public const double MIN_FIR_FREQUENCY = 400;

        public const double MAX_SLOPE = 48;
        public const double MIN_SLOPE = 6;
        #endregion

        #region DLL CODE
        private const string DLL_NAME = "kdspdll.dll";

        /// <summary>
        /// retrieves the number of floating values used to represent a given response curve
        /// </summary>
        /// <param name="step">integer representing a step (i.e.: 0 = 6dB/oct; 1 = 12dB/oct ...)</param>
        /// <param name="alignment">alignment used to compute filter's parameters</param>
        /// <param name="frequency">value representing the filter's cutoff/center frequency (expressed in Hertz)</param>
        /// <param name="isLowPass">
        /// whether the filter is a lowpass or not
        /// <para>true = lowpass</para>
        /// <para>false = highpass</para>
        /// </param>
        /// <returns>an integer representing the number of values used to represent the filter's shape</returns>
        [DllImport(DLL_NAME, ExactSpelling = true, EntryPoint = "FILTER_FreqRespCoefsNum")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int GetCoefficientsCount(int step, int alignment, double frequency, int isLowPass);

        /// <summary>
        /// retrieves the floating values used to represent a given response curve
        /// </summary>
        /// <param name="step">integer representing a step (i.e.: 0 = 6dB/oct; 1 = 12dB/oct ...)</param>
        /// <param name="alignment">alignment used to compute filter's parameters</param>
        /// <param name="frequency">value representing the filter's cutoff/center frequency (expressed in Hertz)</param>
        /// <param name="kind">the type of filter used, lowpass or highpass</param>
        /// <param name="coefficients">allocated array of doubles with a size of at least N = <see cref="GetCoefficientsCount"/>, where the compiled values will be stored</param>
        [DllImport(DLL_NAME, ExactSpelling = true, EntryPoint = "FILTER_FreqRespCoefs")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void GetCoefficients(int step, int alignment, double frequency, int kind, double[] coefficients);

        /// <summary>
        /// computes the magnitude and phase response of the given input using the given filter's coefficients
        /// </summary>
        /// <param name="alignment">the alignment of the filter to apply on the selected input</param>
        /// <param name="coefficients">allocated array of doubles holding the filter's coefficients</param>
        /// <param name="input">the frequency value to compute the response for, expressed in Hertz</param>
        [DllImport(DLL_NAME, ExactSpelling = true, EntryPoint = "FILTER_RespMagPhaseFromCoefs")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void GetOutputSamples(int alignment, double[] coefficients, double input, out double magnitude, out double phase);
        #endregion

        #region VALUE COERCERS
        /// <summary>
        /// Snaps to the frequency grid and clamps to 10 to 24675 Hz.
        /// </summary>
        private class InnerFrequencyCoercer : DoubleChangeableValueCoercer
        {
            public InnerFrequencyCoercer() : base(MIN_FREQUENCY, MAX_FREQUENCY, 1.0, 10.0) { }

            public override double Coerce(double value, object parameter)
            {
                return Crossover.CoerceFrequency(value);
            }
        }

        private class InnerFIRFrequencyCoercer : DoubleChangeableValueCoercer
        {
            /// <summary>
            /// The minimum is 400 Hz snapped to the grid: index 192, about 399.7 Hz, rounded back
            /// to 400.
            /// </summary>
            public InnerFIRFrequencyCoercer() : base(Math.Round(Crossover.CoerceFrequency(MIN_FIR_FREQUENCY)), MAX_FREQUENCY, 1.0, 10.0) { }

            public override double Coerce(double value, object parameter)
            {
                // Values below the minimum go straight to it without snapping.
                if (value >= Minimum)
                    return Math.Round(CoerceFrequency(value));
                else
                    return Minimum;
            }
        }

        /// <summary>
        /// Clamping uses this coercer's Maximum, but the lower bound comes from CoerceSlope's
        /// default, not from the minimum passed here.
        /// </summary>
        public class InnerSlopeCoercer : DoubleChangeableValueCoercer
        {
            public InnerSlopeCoercer(double maximum = 48, double minimum = 6) : base(minimum, maximum, 6.0, 12.0) { }

            public override double Coerce(double value, object parameter)
            {
                return Crossover.CoerceSlope(CrossoverFilterAlignment.Butterworth, value, Maximum);
            }
        }

        public class InnerLinkwitzRileySlopeCoercer : DoubleChangeableValueCoercer
        {
            public InnerLinkwitzRileySlopeCoercer(double maximum = 48, double minimum = 12) : base(minimum, maximum, 12.0, 24.0) { }

            public override double Coerce(double value, object parameter)
            {
                return Crossover.CoerceSlope(CrossoverFilterAlignment.LinkwitzRiley, value, Maximum);
            }
        }
        #endregion

        #region INSTANCER
        /// <summary>
        /// Each coercer is created once and shared by every caller of the public properties.
        /// </summary>
        private static class Instancer
        {
            public static readonly DoubleChangeableValueCoercer _FrequencyCoercer = new InnerFrequencyCoercer();
            public static readonly DoubleChangeableValueCoercer _FIRFrequencyCoercer = new InnerFIRFrequencyCoercer();
            public static readonly DoubleChangeableValueCoercer _SlopeCoercer = new InnerSlopeCoercer();
            public static readonly DoubleChangeableValueCoercer _LinkwitzRileySlopeCoercer = new InnerLinkwitzRileySlopeCoercer();
        }
        #endregion

        #region PUBLIC
        #region COERCERS
        public static DoubleChangeableValueCoercer FrequencyCoercer
        {
            get
            {
                return Instancer._FrequencyCoercer;
            }
        }

        public static DoubleChangeableValueCoercer FIRFrequencyCoercer
        {
            get
            {
                return Instancer._FIRFrequencyCoercer;
            }
        }

        public static DoubleChangeableValueCoercer SlopeCoercer
        {
            get
            {
                return Instancer._SlopeCoercer;
            }
        }

        public static DoubleChangeableValueCoercer LinkwitzRileySlopeCoercer
        {
            get
            {
                return Instancer._LinkwitzRileySlopeCoercer;
            }
        }
        #endregion

        #region ACCESSORS
        /// <summary>
        /// retrieves the coefficients used to create the response curve of a given crossover filter
        /// </summary>
        /// <param name="alignment"></param>
        /// <param name="kind"></param>
        /// <param name="frequency"></param>
        /// <param name="slope"></param>
        /// <returns></returns>
        public static Double[] GetCoefficients(CrossoverFilterAlignment alignment, CrossoverFilterKind kind, double frequency, double slope)
        {
            // Non-multiples of 6 round up. For example, 20 dB/oct gives the same step as 24.
            int step = (int)Math.Ceiling(slope / 6) - 1; // step equals 0 for 6dB, 1 for 12dB ...
            // this has to be done for non-FIR filters because of a problem at the DSP where we don't apply bit-shifting of 16 bits for the input samples when HybridFIR has been chosen
            //hence instead of switching between FIR and something else like it happens with all other filters I'm placing in the code:
            if (alignment == CrossoverFilterAlignment.HybridFIR && kind == CrossoverFilterKind.LowPass)
                alignment = CrossoverFilterAlignment.FIR;

            // The buffer is sized with the alignment after the HybridFIR lowpass swap above, the
            // one the native call fills it for.
            var coefficients = new Double[GetCoefficientsCount(step, (int)alignment, frequency, (int)kind)];

            GetCoefficients(step, (int)alignment, frequency, (int)kind, coefficients);
            return coefficients;
        }
        #endregion

        #region MODIFIERS
        /// <summary>
        /// computes the magnitude (in decibels) and the phase (in degrees) of the response of a crossover filter for a given input frequency
        /// </summary>
        /// <param name="alignment">the alignment used to compute the response</param>
        /// <param name="kind">the type of crossover filter used, lowpass or highpass</param>
        /// <param name="coefficients">the filter's coefficients obtained using <see cref="GetCoefficients(CrossoverFilterAlignment, CrossoverFilterKind, double, double)"/></param>
        /// <param name="input">the frequency value to compute the response for, expressed in Hertz</param>
        public static void ComputeOutputSamples(CrossoverFilterAlignment alignment, CrossoverFilterKind kind, double[] coefficients, double input, out double magnitude, out double phase)
        {
            // This swap must match the one in GetCoefficients, or the coefficients are read with a
            // different alignment than they were built with.
            if (alignment == CrossoverFilterAlignment.HybridFIR && kind == CrossoverFilterKind.LowPass)
                alignment = CrossoverFilterAlignment.FIR;

            GetOutputSamples((int)alignment, coefficients, input, out magnitude, out phase);

            // The native call returns linear magnitude and phase in radians. A zero magnitude
            // becomes negative infinity here.
            magnitude = Common.ConvertToDecibels(magnitude);
            phase = Common.ConvertToDegreesAndWrap(phase);
        }
        #endregion

        // this piece of code is used by scratch chart's pivot to get the initial/final crossover's pivot, but only for head/tail drawing, we are not "applying" any filter to the modlib
        public static bool TryGetPivotFromParams(PivotType pivotType, CrossoverFilterAlignment alignment, CrossoverFilterKind kind, double frequency, double slope, out Point pivot)
        {
            switch(alignment)
            {
                case CrossoverFilterAlignment.Butterworth:
                case CrossoverFilterAlignment.Bessel:
                case CrossoverFilterAlignment.LinkwitzRiley:
                case CrossoverFilterAlignment.FIR:
                case CrossoverFilterAlignment.HybridFIR:
                    {
                        switch (pivotType)
                        {
                            case PivotType.Horizontal:
                                pivot = new Point(frequency, 0);
                                return true;
                            default:
                                break;
                        }
                    }
                    break;
            }

            pivot = default(Point);
            return false;
        }

        /// <summary>
        /// Only the frequency is updated, taken unclamped from pivot.X. The slope is left
        /// unchanged, and on false both refs keep their values.
        /// </summary>
        public static bool TryGetParamsFromPivot(PivotType pivotType, CrossoverFilterAlignment alignment, CrossoverFilterKind kind, Point pivot, ref double frequency, ref double slope)
        {
            switch (alignment)
            {
                case CrossoverFilterAlignment.Butterworth:
                case CrossoverFilterAlignment.Bessel:
                case CrossoverFilterAlignment.LinkwitzRiley:
                case CrossoverFilterAlignment.FIR:
                case CrossoverFilterAlignment.HybridFIR:
                    {
                        switch (pivotType)
                        {
                            case PivotType.Horizontal:
                                frequency = pivot.X;
                                return true;
                            default:
                                break;
                        }
                    }
                    break;
            }

            return false;
        }

        public static bool IsPivotTypeSupported(CrossoverFilterAlignment alignment, PivotType pivotType)
        {
            switch (alignment)
            {
                case CrossoverFilterAlignment.Butterworth:
                case CrossoverFilterAlignment.Bessel:
                case CrossoverFilterAlignment.LinkwitzRiley:
                case CrossoverFilterAlignment.FIR:
                case CrossoverFilterAlignment.HybridFIR:
                    return pivotType == PivotType.Horizontal;
                default:
                    return false;
            }
        }
        #endregion

        #region CLAMPING VALUES
        /// <summary>
        /// Snaps to the grid first, then clamps, then rounds to whole hertz. For example, 30000 Hz
        /// gives 24675.
        /// </summary>
        public static double CoerceFrequency(double frequency)
        {
            // clamps the index of the frequency to keep it inside those going up from MIN to MAX
            return Math.Round(IComparableExtensions.Clamp<double>(Common.CoerceFrequency(frequency), MIN_FREQUENCY, MAX_FREQUENCY));
        }

        /// <summary>
        /// Linkwitz-Riley slopes are multiples of 12 with a floor of twice the minimum (12 by
        /// default). Other alignments use multiples of 6 from the minimum. Anything above the
        /// maximum becomes 48 by default.
        /// </summary>
        public static double CoerceSlope(CrossoverFilterAlignment alignment, double slope, double maximum = MAX_SLOPE, double minimum = MIN_SLOPE)
        {
            switch (alignment)
            {
                case CrossoverFilterAlignment.LinkwitzRiley:
                    return IComparableExtensions.Clamp<double>(slope.RoundToMultiple(12), 2 * minimum, maximum);
                default:
                    return IComparableExtensions.Clamp<double>(slope.RoundToMultiple(6), minimum, maximum);
            }
        }
        #endregion
    }
}
