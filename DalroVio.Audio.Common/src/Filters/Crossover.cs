/*
 * Wraps a native DSP library to design crossover filters and to evaluate their response, and keeps
 * crossover frequency and slope values within fixed ranges. GetCoefficients asks the library how
 * many coefficients a filter needs, allocates that array and has the library fill it.
 * ComputeOutputSamples passes that array back for one frequency and converts the result to
 * decibels and wrapped degrees. The pivot methods let an editor move a crossover only along the
 * frequency axis. Four shared coercer instances apply the clamping and rounding rules of
 * CoerceFrequency and CoerceSlope.
 */
using DalroVio.Extensions;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Generic;
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;

namespace DalroVio.Audio.Common.Filters
{
    public static class Crossover
    {
        /// <summary>
        /// Allowed frequency range in Hz; CoerceFrequency clamps every coerced frequency into 10 to
        /// 24675.
        /// </summary>
        public const double MAX_FREQUENCY = 24675;
        public const double MIN_FREQUENCY = 10;
        /// <summary>
        /// Lower bound used by the FIR frequency coercer, passed through CoerceFrequency before
        /// use.
        /// </summary>
        public const double MIN_FIR_FREQUENCY = 400;
        /// <summary>
        /// Slope bounds in dB/oct; slopes move in 6 dB/oct steps, so 6 to 48 allows eight
        /// Butterworth-style steps.
        /// </summary>
        public const double MAX_SLOPE = 48;
        public const double MIN_SLOPE = 6;

        private const string DLL_NAME = "kdspdll.dll";

        #region Imports
        /// <summary>
        /// Returns how many coefficients the native design needs, so the caller can size the array
        /// passed to the fill call.
        /// </summary>
        [DllImport(DLL_NAME, EntryPoint = "FILTER_FreqRespCoefsNum", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern int GetCoefficientsCount(int step, int alignment, double frequency, int isLowPass);

        /// <summary>
        /// Fills a caller-allocated array; its length must come from the count call made with the
        /// same step, alignment, frequency and kind.
        /// </summary>
        [DllImport(DLL_NAME, EntryPoint = "FILTER_FreqRespCoefs", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern void GetCoefficients(int step,
                                                  int alignment,
                                                  double frequency,
                                                  int kind,
                                                  double[] coefficients);

        /// <summary>
        /// Evaluates the filter described by the coefficients at one input frequency, giving raw
        /// magnitude and phase that ComputeOutputSamples then converts.
        /// </summary>
        [DllImport(DLL_NAME, EntryPoint = "FILTER_RespMagPhaseFromCoefs", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern void GetOutputSamples(int alignment,
                                                    double[] coefficients,
                                                    double input,
                                                    out double magnitude,
                                                    out double phase);
        #endregion

        /// <summary>
        /// Every read returns the same shared instance held in Instancer, so callers share one
        /// coercer per rule.
        /// </summary>
        public static DoubleChangeableValueCoercer FrequencyCoercer => Instancer._FrequencyCoercer;
        public static DoubleChangeableValueCoercer FIRFrequencyCoercer => Instancer._FIRFrequencyCoercer;
        public static DoubleChangeableValueCoercer SlopeCoercer => Instancer._SlopeCoercer;
        public static DoubleChangeableValueCoercer LinkwitzRileySlopeCoercer => Instancer._LinkwitzRileySlopeCoercer;

        private class InnerFIRFrequencyCoercer : DoubleChangeableValueCoercer
        {
            /// <summary>
            /// The minimum is the FIR lower bound run through the same coercion and rounding as any
            /// other frequency.
            /// </summary>
            public InnerFIRFrequencyCoercer() : base(Math.Round(CoerceFrequency(MIN_FIR_FREQUENCY)), MAX_FREQUENCY, 1, MIN_FREQUENCY) { }

            /// <summary>
            /// Values below Minimum snap to it; all others get the normal frequency coercion,
            /// rounded again.
            /// </summary>
            public override double Coerce(double value, object parameter)
                => value < Minimum ? Minimum : Math.Round(CoerceFrequency(value));
        }

        private class InnerFrequencyCoercer : DoubleChangeableValueCoercer
        {
            public InnerFrequencyCoercer() : base(MIN_FREQUENCY, MAX_FREQUENCY, 1, MIN_FREQUENCY) { }

            public override double Coerce(double value, object parameter)
                => CoerceFrequency(value);
        }

        public class InnerSlopeCoercer : DoubleChangeableValueCoercer
        {
            /// <summary>
            /// Coerce passes only Maximum on, so CoerceSlope applies its own default lower bound of
            /// 6 dB/oct.
            /// </summary>
            public InnerSlopeCoercer(double maximum = MAX_SLOPE, double minimum = 6) : base(minimum, maximum, 6, 12) { }

            public override double Coerce(double value, object parameter)
                => CoerceSlope(CrossoverFilterAlignment.Butterworth, value, Maximum);
        }

        public class InnerLinkwitzRileySlopeCoercer : DoubleChangeableValueCoercer
        {
            /// <summary>
            /// Linkwitz-Riley slopes go in 12 dB/oct steps, so the defaults start at 12.
            /// </summary>
            public InnerLinkwitzRileySlopeCoercer(double maximum = MAX_SLOPE, double minimum = 12) : base(minimum, maximum, 12, 24) { }

            public override double Coerce(double value, object parameter)
                => CoerceSlope(CrossoverFilterAlignment.LinkwitzRiley, value, Maximum);
        }

        public static double[] GetCoefficients(CrossoverFilterAlignment alignment, CrossoverFilterKind kind, double frequency, double slope)
        {
            // Slope is turned into a step in 6 dB/oct units, rounding up, where the native library
            // takes 0 for 6 dB/oct: 18 gives step 2 and 20 gives step 3.
            var step = (int)Math.Ceiling(slope / 6) - 1;   // 06, 12, 18, ... dB/oct -> 0, 1, 2, ...
            // A low-pass HybridFIR filter is designed with the FIR alignment; a high-pass
            // HybridFIR keeps its own alignment.
            if (alignment == CrossoverFilterAlignment.HybridFIR && kind == CrossoverFilterKind.LowPass)
                alignment = CrossoverFilterAlignment.FIR;

            // The count query is made after the HybridFIR remap, so the array is sized for the
            // alignment that fills it.
            var count = GetCoefficientsCount(step, (int)alignment, frequency, (int)kind);

            // The native call writes into this array, so its length must match the count just
            // returned.
            var coefficients = new double[count];

            GetCoefficients(step, (int)alignment, frequency, (int)kind, coefficients);

            return coefficients;
        }

        public static void ComputeOutputSamples(CrossoverFilterAlignment alignment, CrossoverFilterKind kind, double[] coefficients, double input, out double magnitude, out double phase)
        {
            // Applies the same remap as GetCoefficients, so the evaluation uses the alignment the
            // coefficients were designed with.
            if (alignment == CrossoverFilterAlignment.HybridFIR && kind == CrossoverFilterKind.LowPass)
                alignment = CrossoverFilterAlignment.FIR;

            GetOutputSamples((int)alignment, coefficients, input, out magnitude, out phase);
            magnitude = Common.ConvertToDecibels(magnitude);
            phase = Common.ConvertToDegreesAndWrap(phase);
        }

        public static bool TryGetPivotFromParams(PivotType pivotType, CrossoverFilterAlignment alignment, CrossoverFilterKind kind, double frequency, double slope, out Point pivot)
        {
            // Each of the five listed alignments accepts only a horizontal pivot, placed at the
            // crossover frequency on the 0 dB line; any other case outputs a default Point and
            // returns false.
            switch (alignment)
            {
                case CrossoverFilterAlignment.Butterworth:
                case CrossoverFilterAlignment.Bessel:
                case CrossoverFilterAlignment.LinkwitzRiley:
                case CrossoverFilterAlignment.FIR:
                case CrossoverFilterAlignment.HybridFIR:
                    if (pivotType == PivotType.Horizontal)
                    {
                        pivot = new Point(frequency, 0.0);
                        return true;
                    }
                    break;
            }

            pivot = default(Point);
            return false;
        }

        public static bool TryGetParamsFromPivot(PivotType pivotType, CrossoverFilterAlignment alignment, CrossoverFilterKind kind, Point pivot, ref double frequency, ref double slope)
        {
            switch (alignment)
            {
                case CrossoverFilterAlignment.Butterworth:
                case CrossoverFilterAlignment.Bessel:
                case CrossoverFilterAlignment.LinkwitzRiley:
                case CrossoverFilterAlignment.FIR:
                case CrossoverFilterAlignment.HybridFIR:
                    if (pivotType == PivotType.Horizontal)
                    {
                        // Only the frequency follows the pivot; slope is left as passed in, and
                        // pivot.Y is ignored.
                        frequency = pivot.X;
                        return true;
                    }
                    return false;

                default:
                    return false;
            }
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

        /// <summary>
        /// Clamping runs after the shared coercion and rounding runs last, so the result is a whole
        /// number of Hz; for example, anything above 24675 comes out as 24675.
        /// </summary>
        public static double CoerceFrequency(double frequency) => Math.Round(Common.CoerceFrequency(frequency).Clamp(MIN_FREQUENCY, MAX_FREQUENCY));
        /// <summary>
        /// Linkwitz-Riley slopes round to multiples of 12 with the lower bound doubled. For
        /// example, 6 becomes 12 for Linkwitz-Riley, and 60 becomes 48 for the other alignments.
        /// </summary>
        public static double CoerceSlope(CrossoverFilterAlignment alignment, double slope, double maximum = MAX_SLOPE, double minimum = MIN_SLOPE) => alignment == CrossoverFilterAlignment.LinkwitzRiley
            ? slope.RoundToMultiple(6 * 2).Clamp(2 * minimum, maximum)
            : slope.RoundToMultiple(6).Clamp(minimum, maximum);

        /// <summary>
        /// Holds the four coercer singletons behind the public properties.
        /// </summary>
        private static class Instancer
        {
            internal static readonly DoubleChangeableValueCoercer _FrequencyCoercer = new InnerFrequencyCoercer();
            internal static readonly DoubleChangeableValueCoercer _FIRFrequencyCoercer = new InnerFIRFrequencyCoercer();
            internal static readonly DoubleChangeableValueCoercer _SlopeCoercer = new InnerSlopeCoercer();
            internal static readonly DoubleChangeableValueCoercer _LinkwitzRileySlopeCoercer = new InnerLinkwitzRileySlopeCoercer();
        }
    }
}
