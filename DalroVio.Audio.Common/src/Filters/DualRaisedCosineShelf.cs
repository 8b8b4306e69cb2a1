/*
 * Wraps a native raised-cosine filter library and adds the parameter math an editor needs around
 * it. GetCoefficients asks the library for a buffer size and fills a coefficient array for one set
 * of type, frequency, gain and slope values. That array is then passed to ComputeOutputSamples to
 * read back magnitude and phase for an input value. TryGetPivotFromParams maps the six filter
 * parameters to a pivot point (X a frequency, Y a gain), with formulas chosen per filter type and
 * per shelf A or B; TryGetParamsFromPivot undoes those formulas for the parameters each pivot type
 * moves, and IsPivotTypeSupported gates which pivots apply. Clamping goes through CoerceFrequency,
 * CoerceGain and CoerceSlope, which the shared coercer instances also call.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Common.Filters
{
    /// <summary>
    /// Raised Cosine Shelving Filter Helper class.
    /// </summary>
    public static class DualRaisedCosineShelf
    {
        #region Imports

        /// <summary>
        /// Native library that every extern method below binds to with cdecl and exact entry-point
        /// names; the first call into it throws DllNotFoundException if it cannot be loaded.
        /// </summary>
        private const string DLL_NAME = "librCosFilter.dll";
        /// <summary>
        /// Default number of coefficient used for the computation.
        /// </summary>
        private const int COEFF_RESOLUTION = 2000;
        /// <summary>
        /// [DLL function] Gets the default number of coefficients.
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "librCosFilterSize", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern int GetCoefficientsCount();

        /// <summary>
        /// [DLL function] Gets the number of coefficients used for the specified number of coefficients.
        /// </summary>
        /// <param name="coefficientsCount">Number of sub-coefficients.</param>
        /// <returns></returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "librCosFilterNSize", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern int GetCoefficientsNCount(int coefficientsCount);

        /// <summary>
        /// [DLL function] Initializes the raised cosine coefficients.
        /// </summary>
        /// <param name="coefficients">Output coefficients buffer.</param>
        /// <param name="kind">Raised cosine type.</param>
        /// <param name="frequency1">First(Left) frequency.</param>
        /// <param name="frequency2">Second(Right) frequency.</param>
        /// <param name="gain1">First(Left) gain.</param>
        /// <param name="gain2">Second(Right) gain.</param>
        /// <param name="slope1">First(Left) slope.</param>
        /// <param name="slope2">Second(Right) slope.</param>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "librCosFilterInitialize", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern void GetCoefficients(
            [Out][MarshalAs(UnmanagedType.LPArray, SizeConst = COEFF_RESOLUTION)] double[] coefficients,
            uint kind, float frequency1, float frequency2, float gain1, float gain2, float slope1, float slope2);

        /// <summary>
        /// [DLL function] Initializes the raised cosine coefficients.
        /// The client is responsible for allocating the necessary memory space.
        /// </summary>
        /// <param name="coefficientsNumber">Number of sub-coefficients.</param>
        /// <param name="coefficients">Output coefficients buffer.</param>
        /// <param name="kind">Raised cosine type.</param>
        /// <param name="frequency1">First(Left) frequency.</param>
        /// <param name="frequency2">Second(Right) frequency.</param>
        /// <param name="gain1">First(Left) gain.</param>
        /// <param name="gain2">Second(Right) gain.</param>
        /// <param name="slope1">First(Left) slope.</param>
        /// <param name="slope2">Second(Right) slope.</param>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "librCosFilterNInitialize", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern void GetCoefficientsN(int coefficientsNumber,
            [Out] double[] coefficients,
            uint kind, float frequency1, float frequency2, float gain1, float gain2, float slope1, float slope2);

        /// <summary>
        /// [DLL function] Calculates magnitude and phase for a given set of raised cosine coefficients.
        /// </summary>
        /// <param name="coefficients">
        /// Raised cosine coefficients.
        /// You might consider using the FNC: <code>GetCoefficientsCount()</code> to determine
        /// the exact number of coefficients used in this process.
        /// </param>
        /// <param name="input">Input value.</param>
        /// <param name="magnitude">Preallocated output parameter where the magnitude value is stored.</param>
        /// <param name="phase">Preallocated output parameter where the phase value is stored.</param>
        /// <remarks>Used internally.</remarks>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "librCosFilterGetSample", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern void GetOutputSamples(
            [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = COEFF_RESOLUTION)] double[] coefficients,
            float input, out float magnitude, out float phase);

        #endregion

        #region Values

        /// <summary>
        /// In the pivot formulas this serves as an exponent of MAX_SLOPE, which is 10, so
        /// Math.Pow(MAX_SLOPE, s * m_logOf2 * 0.5) equals 2^(s/2); for s = 2 that is 2.
        /// </summary>
        private static readonly double m_logOf2 = Math.Log10(2.0); // log2(x) = log10(x) / log10(2);
        /// <summary>
        /// Multiplying Math.Log10(r) by this gives log2(r), which is how TryGetParamsFromPivot
        /// turns a frequency ratio back into a slope; for r = 0.5 the product is -1.
        /// </summary>
        private static readonly double m_inverseLogOf2 = 1.0 / Math.Log10(2.0); // 1 / log10(2);

        #endregion

        #region Basic const

        /// <summary>
        /// Lower bound for CoerceFrequency and the mesa range checks; DefaultFrequencyCoercer
        /// passes 20 and 20000 to its base as literals, so changing these constants does not change
        /// that base call.
        /// </summary>
        public const double MIN_FREQUENCY = 20d;

        /// <summary>
        /// Upper frequency bound; the mesa rescaling pins the higher of the two band edges to this
        /// value when a pivot would push it past.
        /// </summary>
        public const double MAX_FREQUENCY = 20000;

        /// <summary>
        /// Slope range 0.1 to 10, applied by CoerceSlope and DefaultSlopeCoercer.
        /// </summary>
        public const double MIN_SLOPE = 0.1;

        /// <summary>
        /// Besides being the slope ceiling, this value is the base 10 of every Math.Pow call in
        /// TryGetPivotFromParams, where it pairs with m_logOf2 to produce powers of two; changing
        /// it would move pivot positions too.
        /// </summary>
        public const double MAX_SLOPE = 10d;

        /// <summary>
        /// MIN_GAIN and MAX_GAIN give the -15 to 15 range that DefaultGainCoercer uses when no
        /// range is passed, and so the range of GainCoercer.
        /// </summary>
        public const double MIN_GAIN = -15d;

        /// <summary>
        /// BOUND_MIN_GAIN and BOUND_MAX_GAIN form the -100 to -1 range of BoundGainCoercer, a range
        /// lying entirely below zero.
        /// </summary>
        public const double BOUND_MAX_GAIN = -1d;

        public const double BOUND_MIN_GAIN = -100d;

        public const double MAX_GAIN = 15d;

        #endregion

        #region coercers

        /// <summary>
        /// Coercer for frequencies; Coerce ignores its parameter and clamps to the fixed
        /// MIN_FREQUENCY to MAX_FREQUENCY range through CoerceFrequency, so its results are whole
        /// numbers.
        /// </summary>
        public class DefaultFrequencyCoercer : DoubleChangeableValueCoercer
        {
            /// <summary>
            /// The first two base arguments repeat the 20 and 20000 frequency limits as literals.
            /// </summary>
            public DefaultFrequencyCoercer()
                : base(20d, 20000d, 1, 10)
            {
            }

            public override double Coerce(double value, object parameter)
            {
                return CoerceFrequency(value, MIN_FREQUENCY, MAX_FREQUENCY);
            }
        }

        /// <summary>
        /// Takes its range from the constructor, defaulting to MIN_GAIN and MAX_GAIN; Coerce reads
        /// the range back from the base's Minimum and Maximum rather than the constants, which lets
        /// BoundGainCoercer share this class with a different range.
        /// </summary>
        public class DefaultGainCoercer : DoubleChangeableValueCoercer
        {
            public DefaultGainCoercer(double min = MIN_GAIN, double max = MAX_GAIN)
                : base(min, max, 0.1, 1)
            {
            }

            public override double Coerce(double value, object parameter)
            {
                // Rounds to one decimal before clamping, so a value just outside the range still
                // lands exactly on the bound.
                return CoerceGain(value, this.Minimum, this.Maximum);
            }
        }

        /// <summary>
        /// Slope coercer; Coerce ignores its parameter and the instance range and clamps to
        /// MIN_SLOPE to MAX_SLOPE with two-decimal rounding through CoerceSlope.
        /// </summary>
        public class DefaultSlopeCoercer : DoubleChangeableValueCoercer
        {
            public DefaultSlopeCoercer()
                : base(MIN_SLOPE, MAX_SLOPE, 0.01, 1)
            {
            }

            public override double Coerce(double value, object parameter)
            {
                return CoerceSlope(value);
            }
        }

        /// <summary>
        /// Holds one shared instance of each coercer; the static properties below return these same
        /// objects on every call, so callers share them rather than creating their own.
        /// </summary>
        private static class Instancer
        {
            internal static readonly DoubleChangeableValueCoercer _FrequencyCoercer =
                new DefaultFrequencyCoercer();

            internal static readonly DoubleChangeableValueCoercer _SlopeCoercer =
                   new DefaultSlopeCoercer();

            internal static readonly DoubleChangeableValueCoercer _GainCoercer =
                   new DefaultGainCoercer();

            /// <summary>
            /// Same class as _GainCoercer but constructed with the -100 to -1 bound range.
            /// </summary>
            internal static readonly DoubleChangeableValueCoercer _BoundGainCoercer =
                new DefaultGainCoercer(BOUND_MIN_GAIN, BOUND_MAX_GAIN);
        }

        public static DoubleChangeableValueCoercer FrequencyCoercer
        {
            get
            {
                return Instancer._FrequencyCoercer;
            }
        }

        public static DoubleChangeableValueCoercer SlopeCoercer
        {
            get
            {
                return Instancer._SlopeCoercer;
            }
        }

        public static DoubleChangeableValueCoercer GainCoercer
        {
            get
            {
                return Instancer._GainCoercer;
            }
        }

        public static DoubleChangeableValueCoercer BoundGainCoercer
        {
            get
            {
                return Instancer._BoundGainCoercer;
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Converts a boundary shelf's frequency f0 into the cut frequency used as its pivot. Gain
        /// and slope give a step size SLOPE and RHO = 2^SLOPE; a high boundary shelf divides f0 by
        /// sqrt(RHO), while a low boundary shelf multiplies by sqrt(RHO + (RHO - 1) * XSLOPE),
        /// where XSLOPE is the extra value divided by the negated gain. CutFreqToShelfFreq applies
        /// the inverse mapping.
        /// </summary>
        public static double ShelfFreq2CutFreq(
            double f0, double gain, double slope,
            DualRaisedCosineShelfType type,
            object XSLOPE_GAINFC)
        {
            // Negated gain, so a cut such as -6 becomes a positive 6; it is both the numerator of
            // SLOPE and the divisor of XSLOPE.
            var GAIN = -1.0 * gain;
            // The cast truncates gain/slope toward zero, so SLOPE is the gain split into a whole
            // number of steps. For example, gain -6 and slope 4 give GAIN 6, 6/4 = 1.5 truncated
            // to 1, so SLOPE = 6. When |gain| is smaller than slope the truncated count is 0 and
            // is taken as one step instead.
            var steps = (int)(-1.0 * gain / slope);
            // For a positive slope, GAIN and steps share a sign, so SLOPE is positive whenever
            // steps is non-zero; only in the zero-step case does SLOPE take GAIN's own sign, e.g.
            // gain 3 with slope 4 gives SLOPE -3.
            var SLOPE = GAIN / (steps == 0 ? 1 : steps);
            double RHO;
            double FC;
            double XSLOPE;

            // Example: SLOPE 6 gives RHO 64, whose square root 8 is the factor between shelf and
            // cut frequency for a high boundary shelf.
            RHO = Math.Pow(2.0, SLOPE);
            FC = 0.0;

            // The extra value must arrive boxed as uint or short; a boxed int, as a plain integer
            // literal produces, matches neither branch and throws. The check runs before the type
            // switch, so even the high boundary case, which ignores XSLOPE, throws on a wrong
            // type.
            if (XSLOPE_GAINFC is uint)
            {
                XSLOPE = (uint)XSLOPE_GAINFC / GAIN;
            }
            else
            {
                if (XSLOPE_GAINFC is short)
                {
                    XSLOPE = (short)XSLOPE_GAINFC / GAIN;
                }
                else
                {
                    throw new ArgumentException("XSLOPE_GAINFC must be uint or short");
                }
            }

            switch (type)
            {
                case DualRaisedCosineShelfType.LowBoundaryShelfFilter:
                    {
                        // With XSLOPE 0 this reduces to f0 * sqrt(RHO), the same factor the high
                        // boundary case divides by.
                        FC = f0 * Math.Sqrt(RHO + (RHO - 1.0) * XSLOPE);
                        break;
                    }
                case DualRaisedCosineShelfType.HighBoundaryShelfFilter:
                    {
                        // Example with RHO 64: f0 = 1000 gives FC = 1000 / 8 = 125.
                        FC = f0 / Math.Sqrt(RHO);
                        break;
                    }
            }
            // Types other than the two boundary shelves fall through the switch and return 0.
            return FC;
        }

        /// <summary>
        /// Inverse of ShelfFreq2CutFreq: derives the same SLOPE, RHO and XSLOPE from gain and
        /// slope, then maps a cut frequency back to the shelf frequency; it has the same
        /// uint-or-short requirement on the extra value and returns 0 for non-boundary types.
        /// </summary>
        public static double CutFreqToShelfFreq(
            double fC, double gain, double slope,
            DualRaisedCosineShelfType type,
            object XSLOPE_GAINFC)
        {
            var GAIN = -1.0 * gain;
            // Same step rule as ShelfFreq2CutFreq; both methods must derive SLOPE identically or a
            // round trip through a pivot drifts.
            var steps = (int)(-1.0 * gain / slope);
            var SLOPE = GAIN / (steps == 0 ? 1 : steps);
            double RHO;
            double FC;
            double XSLOPE;

            RHO = Math.Pow(2, SLOPE);
            FC = 0.0;

            if (XSLOPE_GAINFC is uint)
            {
                XSLOPE = (uint)XSLOPE_GAINFC / GAIN;
            }
            else
            {
                if (XSLOPE_GAINFC is short)
                {
                    XSLOPE = (short)XSLOPE_GAINFC / GAIN;
                }
                else
                {
                    throw new ArgumentException("XSLOPE_GAINFC must be uint or short");
                }
            }

            switch (type)
            {
                case DualRaisedCosineShelfType.LowBoundaryShelfFilter:
                    {
                        // With K = RHO + (RHO - 1) * XSLOPE, sqrt((fC / K) * fC) equals fC /
                        // sqrt(K), undoing the multiplication by sqrt(K) in ShelfFreq2CutFreq.
                        var RHO_XSLOPE_RHO_M1_XSLOPE = (RHO + (RHO - 1.0) * XSLOPE);
                        var _FC_FC_FC = (fC / RHO_XSLOPE_RHO_M1_XSLOPE);

                        FC = Math.Sqrt(_FC_FC_FC * fC);
                        break;
                    }
                case DualRaisedCosineShelfType.HighBoundaryShelfFilter:
                    {
                        // sqrt(fC * fC * RHO) equals fC * sqrt(RHO); with RHO 64 a cut frequency
                        // of 125 returns to 1000.
                        var FC_RHO = fC * RHO;
                        FC = Math.Sqrt(fC * FC_RHO);
                        break;
                    }
            }

            return FC;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the coefficients.
        /// </summary>
        /// <param name="type">Raised cosine shelving filter type.</param>
        /// <param name="frequencyA">Frequency value for channel A.</param>
        /// <param name="frequencyB">Frequency value for channel B.</param>
        /// <param name="gainA">Gain value for channel A.</param>
        /// <param name="gainB">Gain value for channel B.</param>
        /// <param name="slopeA">Slope value for channel A.</param>
        /// <param name="slopeB">Slope value for channel B.</param>
        /// <returns>Raised cosine shelving filter coefficients.</returns>
        public static double[] GetCoefficients(
            DualRaisedCosineShelfType type,
            double frequencyA, double frequencyB,
            double gainA, double gainB,
            double slopeA, double slopeB)
        {
            // The array length comes from the native size query for the same resolution that is
            // passed to the fill call below, since that call leaves allocation to the caller; both
            // calls must use the same resolution.
            var coefficients = new double[GetCoefficientsNCount(COEFF_RESOLUTION)];
            // Every parameter is narrowed to float and the type enum to its uint value for the
            // native signature, so precision beyond float is lost before the computation.
            GetCoefficientsN(COEFF_RESOLUTION, coefficients, (uint)type, (float)frequencyA, (float)frequencyB, (float)gainA, (float)gainB, (float)slopeA, (float)slopeB);
            return coefficients;
        }

        /// <summary>
        /// Calculates the magnitude and the phase for a given raised cosine coefficients.
        /// </summary>
        /// <param name="coefficients">Raised cosine coefficients.</param>
        /// <param name="input">Input sample.</param>
        /// <param name="magnitude">Output magnitude value.</param>
        /// <param name="phase">Output phase value.</param>
        public static void ComputeOutputSamples(double[] coefficients, double input, out double magnitude, out double phase)
        {
            float mag;
            float pha;
            // The native call works in float: input is narrowed on the way in, and the float
            // magnitude and phase are widened when passed through LinearToDB and RadiantToDegree
            // below.
            GetOutputSamples(coefficients, (float)input, out mag, out pha);
            magnitude = ConversionHelper.LinearToDB(mag);
            phase = ConversionHelper.RadiantToDegree(pha);
        }

        #endregion

        /// <summary>
        /// Reads a shelf's type bit out of the dual type: shelf A uses the bit with value 2, shelf
        /// B the bit with value 4, unless ShelfTypeLinked is set, in which case B also reads the
        /// bit with value 2. The masked bit is shifted down to 0 or 1 and cast to
        /// RaisedCosineShelfType.
        /// </summary>
        private static RaisedCosineShelfType GetShelfType(DualRaisedCosineShelfIdentifier identifier, DualRaisedCosineShelfType type)
        {
            if (identifier == DualRaisedCosineShelfIdentifier.A)
                // When dealing with shelf A we don't care about the linked flag since shelf A has its own type bit.
                return (RaisedCosineShelfType)(byte)((((uint)type & 2u) >> 1));

            if ((type & DualRaisedCosineShelfType.ShelfTypeLinked) == DualRaisedCosineShelfType.ShelfTypeLinked)
                // In case both types are linked it is enough to extract either type from the bitfield.
                return (RaisedCosineShelfType)(byte)((((uint)type & 2u) >> 1));

            // Example: if the bit with value 4 is set, (type & 4) >> 2 yields 1; if it is clear,
            // 0.
            return (RaisedCosineShelfType)(byte)((((uint)type & 4u) >> 2));
        }
        /// <summary>
        /// Gets the pivot point from current dual raised cosine parameters.
        /// </summary>
        /// <param name="pivotType">The pivot point.</param>
        /// <param name="shelf">Identifies the shelf A or shelf B.</param>
        /// <param name="type">The dual raised cosine type.</param>
        /// <param name="frequencyA">Frequency A value.</param>
        /// <param name="frequencyB">Frequency B value.</param>
        /// <param name="gainA">Gain A value</param>
        /// <param name="gainB">Gain B value.</param>
        /// <param name="slopeA">Slope A value.</param>
        /// <param name="slopeB">Slope B value.</param>
        /// <param name="XSLOPE_GAINFC">Special value that should be either uint or short.</param>
        /// <param name="pivot">Output parameters which holds the new gain pivot point dependent.</param>
        /// <returns>True if successfully converted, false otherwise.</returns>
        public static bool TryGetPivotFromParams(
            PivotType pivotType, DualRaisedCosineShelfIdentifier shelf, 
            DualRaisedCosineShelfType type, double frequencyA,
            double frequencyB,
            double gainA, double gainB, double slopeA, double slopeB,
            object XSLOPE_GAINFC,
            out Point pivot)
        {
            // lslope, ltemp and i0 hold the chosen shelf's slope, frequency and gain in the
            // Special1 and Special2 cases of the fallback switch.
            double lslope;
            double ltemp;
            double i0;

            // The switch matches exact type values only; any other value, such as a combination of
            // flag bits, skips all three cases and reaches the per-shelf fallback after it.
            switch (type)
            {
                case DualRaisedCosineShelfType.MesaFilter:
                    {
                        // Free, Horizontal and Vertical are defined only for shelf A here; for
                        // shelf B they break out and the method returns false with an empty point.
                        switch (pivotType)
                        {
                            case PivotType.Free:
                                if (shelf == DualRaisedCosineShelfIdentifier.A)
                                {
                                    // The mesa pivot sits at the geometric mean of the two band
                                    // edges, e.g. 1000 and 4000 give 2000, with gainA as Y.
                                    pivot = new Point(Math.Sqrt(frequencyA * frequencyB), gainA);
                                    return true;
                                }
                                break;
                            case PivotType.Horizontal:
                                if (shelf == DualRaisedCosineShelfIdentifier.A)
                                {
                                    // Same centre X as Free, with Y pinned to 0.
                                    pivot = new Point(Math.Sqrt(frequencyA * frequencyB), 0.0);
                                    return true;
                                }
                                break;
                            case PivotType.Vertical:
                                if (shelf == DualRaisedCosineShelfIdentifier.A)
                                {
                                    // Vertical sets X to 0 and carries only gainA.
                                    pivot = new Point(0.0, gainA);
                                    return true;
                                }
                                break;
                            case PivotType.Special1:
                                if (shelf == DualRaisedCosineShelfIdentifier.A)
                                {
                                    // X is frequencyA * 2^(-slopeA/2), since MAX_SLOPE is 10 and
                                    // m_logOf2 is log10(2); slope 2 on 1000 gives 500. Shelf B
                                    // uses the positive exponent, placing its pivot above
                                    // frequencyB.
                                    pivot = new Point(frequencyA * Math.Pow(MAX_SLOPE, -slopeA * m_logOf2 * 0.5), 0.0);
                                }
                                else
                                {
                                    pivot = new Point(frequencyB * Math.Pow(MAX_SLOPE, slopeB * m_logOf2 * 0.5), 0.0);
                                }
                                return true;
                            case PivotType.Special2:
                                if (shelf == DualRaisedCosineShelfIdentifier.A)
                                {
                                    // Special2 puts the pivot on the chosen shelf's own frequency,
                                    // with Y at half of gainA for both shelves.
                                    pivot = new Point(frequencyA, gainA * 0.5);
                                }
                                else
                                {
                                    pivot = new Point(frequencyB, gainA * 0.5);
                                }
                                return true;
                        }
                        pivot = new Point();
                        return false;
                    }
                // The single raised cosine filter uses only the A parameters whatever shelf is
                // passed; Special1 and Special2 place pivots a factor 2^(slopeA/2) below and above
                // frequencyA at half the gain.
                case DualRaisedCosineShelfType.RaisedCosineFilter:
                    {
                        switch (pivotType)
                        {
                            case PivotType.Free:
                                pivot = new Point(frequencyA, gainA);
                                return true;
                            case PivotType.Horizontal:
                                pivot = new Point(frequencyA, 0.0);
                                return true;
                            case PivotType.Vertical:
                                pivot = new Point(0.0, gainA);
                                return true;
                            case PivotType.Special1:
                                // Example: frequencyA 1000, slopeA 2 and gainA -6 give the pivot
                                // (500, -3).
                                pivot = new Point(frequencyA * Math.Pow(MAX_SLOPE, -slopeA * m_logOf2 * 0.5), gainA * 0.5);
                                return true;
                            case PivotType.Special2:
                                pivot = new Point(frequencyA * Math.Pow(MAX_SLOPE, slopeA * m_logOf2 * 0.5), gainA * 0.5);
                                return true;
                            default:
                                pivot = new Point();
                                return false;
                        }
                    }
                // Both boundary shelves give a point only for Horizontal or Free on shelf A,
                // placed at the coerced cut frequency on the zero-gain line; Free therefore
                // behaves like Horizontal, and every other combination returns false.
                case DualRaisedCosineShelfType.HighBoundaryShelfFilter:
                case DualRaisedCosineShelfType.LowBoundaryShelfFilter:
                    {
                        switch (pivotType)
                        {
                            case PivotType.Horizontal:
                                if (shelf == DualRaisedCosineShelfIdentifier.A)
                                {
                                    // The cut frequency is clamped and rounded to a whole number,
                                    // so converting back in TryGetParamsFromPivot may not restore
                                    // frequencyA exactly.
                                    pivot = new Point(
                                        CoerceFrequency(ShelfFreq2CutFreq(frequencyA, gainA, slopeA, type, XSLOPE_GAINFC), MIN_FREQUENCY, MAX_FREQUENCY),
                                        0.0);
                                    return true;
                                }
                                break;
                            case PivotType.Free:
                                if (shelf == DualRaisedCosineShelfIdentifier.A)
                                {
                                    pivot = new Point(
                                        CoerceFrequency(ShelfFreq2CutFreq(frequencyA, gainA, slopeA, type, XSLOPE_GAINFC), MIN_FREQUENCY, MAX_FREQUENCY),
                                        0.0);
                                    return true;
                                }
                                break;
                        }
                        pivot = new Point();
                        return false;
                    }
            }

            // Swap pivot types equivalent for other supported cosine shelf types (i.e.: free, vertical, ...).
            switch (pivotType)
            {
                // Fallback for other type values: each shelf's pivot uses that shelf's own values,
                // and Free and Vertical show half the gain, so TryGetParamsFromPivot doubles Y
                // back; gain -6 gives Y -3.
                case PivotType.Free:
                    if (shelf == DualRaisedCosineShelfIdentifier.A)
                    {
                        pivot = new Point(frequencyA, (gainA * 0.5));
                    }
                    else
                    {
                        pivot = new Point(frequencyB, (gainB * 0.5));
                    }
                    return true;
                case PivotType.Horizontal:
                    if (shelf == DualRaisedCosineShelfIdentifier.A)
                    {
                        pivot = new Point(frequencyA, 0.0);
                    }
                    else
                    {
                        pivot = new Point(frequencyB, 0.0);
                    }
                    return true;
                case PivotType.Vertical:
                    if (shelf == DualRaisedCosineShelfIdentifier.A)
                    {
                        pivot = new Point(0.0, (gainA * 0.5));
                    }
                    else
                    {
                        pivot = new Point(0.0, (gainB * 0.5));
                    }
                    return true;
                case PivotType.Special1:
                    {
                        if (shelf == DualRaisedCosineShelfIdentifier.A)
                        {
                            ltemp = frequencyA;
                            i0 = gainA;
                            lslope = slopeA;
                        }
                        else
                        {
                            ltemp = frequencyB;
                            i0 = gainB;
                            lslope = slopeB;
                        }

                        // X is frequency * 2^(-slope/4), a quarter-slope exponent unlike the half
                        // used for the mesa and single filters; slope 4 on 1000 gives 500. Y is a
                        // quarter of the gain for a low shelf and three quarters otherwise.
                        if (GetShelfType(shelf, type) == RaisedCosineShelfType.LowShelf)
                        {
                            pivot = new Point(ltemp * Math.Pow(MAX_SLOPE, -lslope * m_logOf2 * 0.25), (i0 * 0.25));
                        }
                        else
                        {
                            pivot = new Point(ltemp * Math.Pow(MAX_SLOPE, -lslope * m_logOf2 * 0.25), (i0 * 0.75));
                        }
                        return true;
                    }
                case PivotType.Special2:
                    {
                        if (shelf == DualRaisedCosineShelfIdentifier.A)
                        {
                            ltemp = frequencyA;
                            i0 = gainA;
                            lslope = slopeA;
                        }
                        else
                        {
                            ltemp = frequencyB;
                            i0 = gainB;
                            lslope = slopeB;
                        }

                        // Special2 mirrors Special1 with the positive exponent, 2^(slope/4) above
                        // the frequency, and swaps the gain fractions: three quarters for a low
                        // shelf, a quarter otherwise.
                        if (GetShelfType(shelf, type) == RaisedCosineShelfType.LowShelf)
                        {
                            pivot = new Point(ltemp * Math.Pow(MAX_SLOPE, lslope * m_logOf2 * 0.25), (i0 * 0.75));
                        }
                        else
                        {
                            pivot = new Point(ltemp * Math.Pow(MAX_SLOPE, lslope * m_logOf2 * 0.25), (i0 * 0.25));
                        }
                        return true;
                    }
                default:
                    pivot = new Point();
                    return false;
            }
        }

        /// <summary>
        /// Gets filter parameters from the current dual raised cosine interface.
        /// </summary>
        /// <param name="pivotType">The pivot point.</param>
        /// <param name="shelf">Identifies the shelf A or shelf B.</param>
        /// <param name="type">The dual raised cosine type.</param>
        /// <param name="XSLOPE_GAINFC"></param>
        /// <param name="pivot">Input parameters which holds the new gain pivot point dependent.</param>
        /// <param name="frequencyA"></param>
        /// <param name="frequencyB"></param>
        /// <param name="gainA"></param>
        /// <param name="gainB"></param>
        /// <param name="slopeA"></param>
        /// <param name="slopeB"></param>
        /// <returns></returns>
        public static bool TryGetParamsFromPivot(PivotType pivotType,
            DualRaisedCosineShelfIdentifier shelf, DualRaisedCosineShelfType type, object XSLOPE_GAINFC,
            Point pivot,
            ref double frequencyA, ref double frequencyB,
            ref double gainA, ref double gainB,
            ref double slopeA, ref double slopeB)
        {
            // dTmp, x0, x1 and rate are used only by the mesa rescaling of the two band edges.
            double dTmp;
            double x0, x1;
            double rate;

            // Boundary shelves: only frequencyA changes, whatever shelf is passed. The pivot X is
            // clamped to the frequency range, mapped back through CutFreqToShelfFreq with the
            // current gainA and slopeA, and clamped again; the extra value must be a boxed uint or
            // short or the conversion throws.
            if (type == DualRaisedCosineShelfType.LowBoundaryShelfFilter ||
                type == DualRaisedCosineShelfType.HighBoundaryShelfFilter)
            {
                switch (pivotType)
                {
                    case PivotType.Horizontal:
                        {
                            frequencyA = CoerceFrequency(
                                CutFreqToShelfFreq(CoerceFrequency(pivot.X, MIN_FREQUENCY, MAX_FREQUENCY), gainA, slopeA, type,
                                    XSLOPE_GAINFC), MIN_FREQUENCY, MAX_FREQUENCY);
                            return true;
                        }
                    // Free is handled exactly like Horizontal; the pivot's Y is ignored, matching
                    // the zero-gain point TryGetPivotFromParams produces.
                    case PivotType.Free:
                        {
                            frequencyA = CoerceFrequency(
                                CutFreqToShelfFreq(CoerceFrequency(pivot.X, MIN_FREQUENCY, MAX_FREQUENCY), gainA, slopeA, type,
                                    XSLOPE_GAINFC), MIN_FREQUENCY, MAX_FREQUENCY);
                            return true;
                        }
                    default:
                        return false;
                }

            }
            else if (type == DualRaisedCosineShelfType.RaisedCosineFilter)
            {
                switch (pivotType)
                {
                    // Values go straight into the A parameters without clamping, and Y is taken as
                    // the full gain, matching the pivot that sits at gainA.
                    case PivotType.Free:
                        {
                            frequencyA = pivot.X;
                            gainA = pivot.Y;
                            return true;
                        }
                    case PivotType.Horizontal:
                        {
                            frequencyA = pivot.X;
                            return true;
                        }
                    case PivotType.Vertical:
                        {
                            gainA = pivot.Y;
                            return true;
                        }
                    case PivotType.Special1:
                        {
                            // Inverts X = frequencyA * 2^(-slopeA/2): slope = -2 * log2(X /
                            // frequencyA). Moving a pivot from 1000 to 250 gives -2 * -2 = 4; the
                            // result is not clamped.
                            slopeA = -2.0 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                            return true;
                        }
                    case PivotType.Special2:
                        {
                            // Positive-exponent counterpart: X 2000 with frequencyA 1000 gives
                            // slope 2.
                            slopeA = 2.0 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                            return true;
                        }
                    default:
                        return false;
                }
            }
            else if (type == DualRaisedCosineShelfType.MesaFilter)
            {
                switch (pivotType)
                {
                    case PivotType.Free:
                        {
                            if (shelf == DualRaisedCosineShelfIdentifier.A)
                            {
                                // Apply a two pass scaling algorithm.
                                //
                                // Pass #1: adjust the XA and XB by keeping the ratio of the original XA and
                                // original XB.
                                rate = Math.Sqrt(frequencyA / frequencyB);

                                // x0 * x1 equals X squared and x0 / x1 equals frequencyA /
                                // frequencyB, so the band keeps its ratio and its geometric centre
                                // moves to X. Example: 4000 and 1000 give rate 2; X 3000 yields
                                // 6000 and 1500.
                                x0 = pivot.X * rate;
                                x1 = pivot.X / rate;

                                // Pass #2:
                                if (frequencyA >= frequencyB) // keep a frequencyA greater than or equal to frequencyB
                                {
                                    // If the upper edge passes MAX_FREQUENCY it is pinned there
                                    // and the lower edge recomputed from the same ratio: with rate
                                    // 2 and X 12000, x0 would be 24000, so x0 becomes 20000 and x1
                                    // 20000 / 4 = 5000, centred on dTmp 10000.
                                    if (x0 > MAX_FREQUENCY)
                                    {
                                        dTmp = MAX_FREQUENCY / rate;
                                        x0 = MAX_FREQUENCY;
                                        x1 = dTmp / rate;
                                    }
                                    else if (x1 < MIN_FREQUENCY) // keep a frequencyB greater than or equal to MIN_FREQUENCY
                                    {
                                        // Otherwise, if the lower edge falls below MIN_FREQUENCY
                                        // it is pinned there and the upper edge becomes
                                        // MIN_FREQUENCY * rate^2; the else-if means only one edge
                                        // is corrected per call.
                                        dTmp = MIN_FREQUENCY * rate;
                                        x0 = dTmp * rate;
                                        x1 = MIN_FREQUENCY;
                                    }
                                }
                                else // In this case use opposite logic. That means frequencyB would be >= frequencyA
                                {
                                    // With frequencyB the higher edge, rate is below 1 and the
                                    // roles swap: x1 is the upper edge and x0 the lower one, each
                                    // pinned the same way.
                                    if (x1 > MAX_FREQUENCY)
                                    {
                                        dTmp = MAX_FREQUENCY * rate;
                                        x0 = dTmp * rate;
                                        x1 = MAX_FREQUENCY;
                                    }
                                    else if (x0 < MIN_FREQUENCY) // keep a frequencyA greater than or equal to MIN_FREQUENCY
                                    {
                                        dTmp = MIN_FREQUENCY / rate;
                                        x0 = MIN_FREQUENCY;
                                        x1 = dTmp / rate;
                                    }
                                }

                                frequencyA = x0;
                                frequencyB = x1;
                                // The mesa gain is set straight from Y, unlike the fallback path,
                                // which doubles it.
                                gainA = pivot.Y;
                                return true;
                            }
                            // For shelf B, Free, Horizontal and Vertical break out and the method
                            // returns false without changing any parameter.
                            break;
                        }
                    case PivotType.Horizontal:
                        {
                            // Same two-pass rescaling as Free, but gainA is left as it was.
                            if (shelf == DualRaisedCosineShelfIdentifier.A)
                            {
                                // Apply a two pass scaling algorithm.
                                //
                                // Pass #1: adjust the XA and XB by keeping the ratio of the original XA and
                                // original XB.
                                rate = Math.Sqrt(frequencyA / frequencyB);

                                x0 = pivot.X * rate;
                                x1 = pivot.X / rate;

                                // Pass #2:
                                if (frequencyA >= frequencyB) // Keep frequencyA greater than or equal to frequencyB
                                {
                                    if (x0 > MAX_FREQUENCY)
                                    {
                                        dTmp = MAX_FREQUENCY / rate;
                                        x0 = MAX_FREQUENCY;
                                        x1 = dTmp / rate;
                                    }
                                    else if (x1 < MIN_FREQUENCY)
                                    {
                                        dTmp = MIN_FREQUENCY * rate;
                                        x0 = dTmp * rate;
                                        x1 = MIN_FREQUENCY;
                                    }
                                }
                                else // In this case use opposite logic. That means frequencyB would be >= frequencyA
                                {
                                    if (x1 > MAX_FREQUENCY)
                                    {
                                        dTmp = MAX_FREQUENCY * rate;
                                        x0 = dTmp * rate;
                                        x1 = MAX_FREQUENCY;
                                    }
                                    else if (x0 < MIN_FREQUENCY)
                                    {
                                        dTmp = MIN_FREQUENCY / rate;
                                        x0 = MIN_FREQUENCY;
                                        x1 = dTmp / rate;
                                    }
                                }

                                frequencyA = x0;
                                frequencyB = x1;
                                return true;
                            }
                            break;
                        }
                    case PivotType.Vertical:
                        {
                            if (shelf == DualRaisedCosineShelfIdentifier.A)
                            {
                                gainA = pivot.Y;
                                return true;
                            }
                            break;
                        }
                    case PivotType.Special1:
                        {
                            if (shelf == DualRaisedCosineShelfIdentifier.A)
                            {
                                // Inverts the mesa Special1 pivots: shelf A's sat below
                                // frequencyA, hence the negative factor, shelf B's above
                                // frequencyB.
                                slopeA = -2.0 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                            }
                            else
                            {
                                slopeB = 2.0 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                            }
                            return true;
                        }
                    case PivotType.Special2:
                        {
                            if (shelf == DualRaisedCosineShelfIdentifier.A)
                            {
                                // Special2 moves only the chosen shelf's frequency to X; Y, which
                                // showed half of gainA, is not read.
                                frequencyA = pivot.X;
                            }
                            else
                            {
                                frequencyB = pivot.X;
                            }
                            return true;
                        }
                }
                pivot = new Point();
                return false;
            }

            // Default behavior.
            switch (pivotType)
            {
                // Fallback for other type values: the chosen shelf's own parameters change, and
                // gains are doubled from Y because TryGetPivotFromParams shows half the gain on
                // this path; Y -3 gives gain -6.
                case PivotType.Free:
                    {
                        if (shelf == DualRaisedCosineShelfIdentifier.A)
                        {
                            frequencyA = pivot.X;
                            gainA = (pivot.Y * 2.0);
                        }
                        else
                        {
                            frequencyB = pivot.X;
                            gainB = (pivot.Y * 2.0);
                        }
                        return true;
                    }
                case PivotType.Horizontal:
                    {
                        if (shelf == DualRaisedCosineShelfIdentifier.A)
                        {
                            frequencyA = pivot.X;
                        }
                        else
                        {
                            frequencyB = pivot.X;
                        }
                        return true;
                    }
                case PivotType.Vertical:
                    {
                        if (shelf == DualRaisedCosineShelfIdentifier.A)
                        {
                            gainA = (pivot.Y * 2.0);
                        }
                        else
                        {
                            gainB = (pivot.Y * 2.0);
                        }
                        return true;
                    }
                case PivotType.Special1:
                    {
                        if (shelf == DualRaisedCosineShelfIdentifier.A)
                        {
                            // Inverts X = frequency * 2^(-slope/4), so slope = -4 * log2(X /
                            // frequency); X 500 on 1000 gives 4. The low and high branches compute
                            // the same value; on the pivot side only Y depends on the shelf type,
                            // and Y is not read here.
                            if (GetShelfType(shelf, type) == RaisedCosineShelfType.LowShelf)
                            {
                                slopeA = -4.0 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                            }
                            else
                            {
                                slopeA = -4.0 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                            }
                        }
                        else
                        {
                            if (GetShelfType(shelf, type) == RaisedCosineShelfType.LowShelf)
                            {
                                slopeB = -4.0 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                            }
                            else
                            {
                                slopeB = -4.0 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                            }
                        }
                        return true;
                    }
                case PivotType.Special2:
                    {
                        if (shelf == DualRaisedCosineShelfIdentifier.A)
                        {
                            // Positive-exponent counterpart: X 2000 on 1000 gives slope 4 * 1 = 4.
                            if (GetShelfType(shelf, type) == RaisedCosineShelfType.LowShelf)
                            {
                                slopeA = 4.0 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                            }
                            else
                            {
                                slopeA = 4.0 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                            }
                        }
                        else
                        {
                            if (GetShelfType(shelf, type) == RaisedCosineShelfType.LowShelf)
                            {
                                slopeB = 4.0 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                            }
                            else
                            {
                                slopeB = 4.0 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                            }
                        }
                        return true;
                    }
                default:
                    pivot = new Point();
                    return false;
            }
        }

        /// <summary>
        /// Determine if the pivot type is supported for a specific shelf and dual raised cosine type.
        /// </summary>
        /// <param name="shelf">Identifies the shelf A or shelf B.</param>
        /// <param name="type">The dual raised cosine type.</param>
        /// <param name="pivotType">The pivot point.</param>
        /// <returns>True if supported, false otherwise</returns>
        public static bool IsPivotTypeSupported(DualRaisedCosineShelfIdentifier shelf, DualRaisedCosineShelfType type, PivotType pivotType)
        {
            // A shelf whose enable flag is missing from the type supports no pivot at all; these
            // checks run first, so they apply to every type value.
            if (shelf == DualRaisedCosineShelfIdentifier.A && (type & DualRaisedCosineShelfType.ShelfAEnabled) != DualRaisedCosineShelfType.ShelfAEnabled)
            {
                return false;
            }
            if (shelf == DualRaisedCosineShelfIdentifier.B && (type & DualRaisedCosineShelfType.ShelfBEnabled) != DualRaisedCosineShelfType.ShelfBEnabled)
            {
                return false;
            }
            if (shelf == DualRaisedCosineShelfIdentifier.B && (type & DualRaisedCosineShelfType.ShelfBEnabled) != DualRaisedCosineShelfType.ShelfBEnabled)
            {
                return false;
            }
            // The single raised cosine filter has no shelf B pivots.
            if (shelf == DualRaisedCosineShelfIdentifier.B && type == DualRaisedCosineShelfType.RaisedCosineFilter)
            {
                return false;
            }
            if (shelf == DualRaisedCosineShelfIdentifier.B && type == DualRaisedCosineShelfType.MesaFilter)
            {
                // Mesa shelf B supports every pivot type except Free, None and Vertical.
                return !(pivotType == PivotType.Free || pivotType == PivotType.None || pivotType == PivotType.Vertical);
            }
            if (shelf == DualRaisedCosineShelfIdentifier.A)
            {
                // Boundary shelves allow only Horizontal on shelf A.
                if (type == DualRaisedCosineShelfType.HighBoundaryShelfFilter ||
                    type == DualRaisedCosineShelfType.LowBoundaryShelfFilter)
                    return pivotType == PivotType.Horizontal;
            }
            // Any combination not rejected above is reported as supported, None included.
            return true;
        }

        /// <summary>
        /// Clamps the specified frequency between two boundaries.
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static double CoerceFrequency(double frequency, double min = MIN_FREQUENCY, double max = MAX_FREQUENCY)
        {
            // Applies Common.CoerceFrequency first, then the clamp, then Math.Round to a whole
            // number; with the integer default bounds the rounding cannot leave the range, and
            // Math.Round's default sends a midpoint to the even neighbour, so 1234.5 becomes 1234.
            return Math.Round(Common.CoerceFrequency(frequency).Clamp(min, max));
        }

        /// <summary>
        /// Clamps the specified gain between two boundaries.
        /// Note: Gain is rounded to 1st decimal.
        /// </summary>
        /// <param name="gain"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static double CoerceGain(double gain, double min, double max)
        {
            // Rounding comes before clamping, so out-of-range input returns the bound itself; min
            // and max have no defaults here, unlike CoerceFrequency.
            return gain.Round(1).Clamp(min, max);
        }

        /// <summary>
        /// Clamps the specified slope between two boundaries.
        /// Note: Slope is rounded to 2nd decimal.
        /// </summary>
        /// <param name="slope"></param>
        /// <returns></returns>
        public static double CoerceSlope(double slope)
        {
            // Uses the fixed MIN_SLOPE and MAX_SLOPE range with no override, so
            // DefaultSlopeCoercer and direct callers both get 0.1 to 10.
            return slope.Round(2).Clamp(MIN_SLOPE, MAX_SLOPE);
        }

    }
}
