/*
 * Holds the parameter ranges, value coercers and conversion math for the DualRaisedCosineShelf
 * filter, and builds its response through the LibRCosFilter wrapper. Graphics code can use it in
 * two directions. TryGetPivotFromParams turns frequencies, gains and slopes into a Point for the
 * chosen pivot, and TryGetParamsFromPivot turns a moved Point back into those ref parameters; each
 * branches first on the shelf type and then on the pivot type. For the low shelf types, both
 * directions go through ShelfFreq2CutFreq and CutFreqToShelfFreq, which undo each other for the
 * same gain, slope, type and XSLOPE_GAINFC. IsPivotTypeSupported tells which pivot and part pairs
 * apply, and GetCoefficients returns a disposable response object sampled in decibels and degrees.
 */
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Graphics;
using DalroVio.Mathematics;
using DalroVio.Wrapper.Audio.RCosFilter;

namespace DalroVio.Audio.Common.Equalizers.Filters.Helpers
{
    using System;
    using Audio.Common.Equalizers.Interfaces;
    using Audio.Common.Filters.Enums;
    using BaseImplementations;
    using Entities;
    
    public static partial class DualRaisedCosineShelf
    {

        #region Private Constants

        /// <summary>
        /// Coefficient count handed to the library for every response built by GetCoefficients.
        /// </summary>
        private const int COEFF_RESOLUTION = 2000;

        #endregion

        #region Public Constants

        /// <summary>
        /// Frequency range in Hz used by CoerceFrequency's defaults and the frequency coercer; the
        /// LowCutA pivot clamping in TryGetParamsFromPivot writes 20 and 20000 as literals, so
        /// changing these two constants does not move those bounds.
        /// </summary>
        public const double MIN_FREQUENCY = 20.0;
        public const double MAX_FREQUENCY = 20000.0;
        /// <summary>
        /// Slope range for CoerceSlope. MAX_SLOPE is also the power base in the pivot math, where
        /// Math.Pow(MAX_SLOPE, s * log10(2)) equals 2^s only because MAX_SLOPE is 10, so changing
        /// it moves every slope pivot.
        /// </summary>
        public const double MIN_SLOPE = 0.1;
        public const double MAX_SLOPE = 10.0;
        /// <summary>
        /// Gain range in dB for the default gain coercer.
        /// </summary>
        public const double MIN_GAIN = -15.0;
        /// <summary>
        /// BOUND_MIN_GAIN..BOUND_MAX_GAIN (-100 to -1 dB) feeds only the bound gain coercer; both
        /// ends are negative, so a gain coerced through it always stays below zero.
        /// </summary>
        public const double BOUND_MAX_GAIN = -1.0;
        
        public const double BOUND_MIN_GAIN = -100.0;
        public const double MAX_GAIN = 15.0;

        /// <summary>
        /// The gain (dB) below the shelf at which its cut frequency is read, passed as XSLOPE_GAINFC
        /// where no device gives one (the -3 dB point: no source gives its value).
        /// </summary>
        public const uint InternalCutoffGainThreshold = 3;

        #endregion

        #region Public Properties

        /// <summary>
        /// Each property returns the same shared coercer instance, held by the nested Instancer
        /// class.
        /// </summary>
        public static DoubleChangeableValueCoercer FrequencyCoercer => Instancer._FrequencyCoercer;
        public static DoubleChangeableValueCoercer SlopeCoercer => Instancer._SlopeCoercer;
        public static DoubleChangeableValueCoercer GainCoercer => Instancer._GainCoercer;
        public static DoubleChangeableValueCoercer BoundGainCoercer => Instancer._BoundGainCoercer;
        
        #endregion

        #region Public Static Methods

        /// <summary>
        /// Converts a low shelf's stored frequency f0 to the cut frequency shown by its pivot,
        /// using gain, slope and XSLOPE_GAINFC; TryGetPivotFromParams calls it and
        /// CutFreqToShelfFreq undoes it.
        /// </summary>
        public static double ShelfFreq2CutFreq(double f0, double gain, double slope, DualRaisedCosineShelfType type, object XSLOPE_GAINFC)
        {
            // Negating the gain turns a cut into a positive value; GetShelfTheta then derives the
            // step size from it.
            double dGain = -1*gain;
            // The integer cast truncates gain/slope toward zero; when |gain| < slope no whole
            // step fits, so the whole gain is taken as a single step.
            double dTheta = GetShelfTheta(dGain, slope);
            // dGainDesired = 2^theta, and theta is never negative for a positive slope, so this is
            // at least 1. Example: gain -12 and slope 5 give dGain 12, 2 whole steps, theta 6 and
            // dGainDesired 64.
            double dGainDesired = Math.Pow(2, dTheta);
            double fc = 0;
            double XSlopeGainFCValutation;

            // XSLOPE_GAINFC must be boxed as exactly uint or short; a boxed int such as a plain
            // literal 3 fails both checks and throws. The check runs before the type test, so it
            // throws for every shelf type. The value is divided by dGain, e.g. 3 / 12 = 0.25 for a
            // -12 dB gain.
            if (XSLOPE_GAINFC is uint) XSlopeGainFCValutation = ((uint)XSLOPE_GAINFC) / dGain;
            else  if (XSLOPE_GAINFC is short) XSlopeGainFCValutation = ((short)XSLOPE_GAINFC) / dGain;
            else throw new ArgumentException("XSLOPE_GAINFC must be uint or short");

            // LowShelfDown divides f0 by sqrt(dGainDesired): f0 = 1000 with 64 gives 125 Hz.
            // LowShelfUp multiplies by sqrt(dGainDesired + (dGainDesired - 1) * ratio): gain +12,
            // slope 5 and XSLOPE_GAINFC 3 give ratio 3 / -12 = -0.25, sqrt(48.25) ≈ 6.95 and about
            // 6946 Hz.
            if (type == DualRaisedCosineShelfType.LowShelfDown)
                fc = f0 / Math.Sqrt(dGainDesired);
            else if (type == DualRaisedCosineShelfType.LowShelfUp)
                fc = f0 * Math.Sqrt(dGainDesired + (dGainDesired - 1) * XSlopeGainFCValutation);
  
            // Any type other than the two low shelves leaves fc at 0.
            return fc;
        }

        /// <summary>
        /// Repeats the theta and XSLOPE_GAINFC steps of ShelfFreq2CutFreq, so both directions use
        /// identical factors for the same inputs.
        /// </summary>
        public static double CutFreqToShelfFreq(double fC, double gain, double slope, DualRaisedCosineShelfType type, object XSLOPE_GAINFC)
        {
            double dGain = -1 * gain;
            double dTheta = GetShelfTheta(dGain, slope);
            double dGainDesired = Math.Pow(2, dTheta);
            double fShelfFreq = 0;
            double XSlopeGainFCValutation;

            if (XSLOPE_GAINFC is uint) XSlopeGainFCValutation = ((uint)XSLOPE_GAINFC) / dGain;
            else if (XSLOPE_GAINFC is short) XSlopeGainFCValutation = ((short)XSLOPE_GAINFC) / dGain;
            else throw new ArgumentException("XSLOPE_GAINFC must be uint or short");

            if (type == DualRaisedCosineShelfType.LowShelfDown)
            {
                var dB2fR = dGainDesired;
                // sqrt(fC * fC * dGainDesired) is fC * sqrt(dGainDesired), which undoes the
                // LowShelfDown division: 125 Hz with 64 maps back to 1000 Hz.
                fShelfFreq = Math.Sqrt(fC * (fC * dB2fR));
            }
            else if (type == DualRaisedCosineShelfType.LowShelfUp)
            {
                var dB2fR = dGainDesired + (dGainDesired - 1) * XSlopeGainFCValutation;
                // fC / sqrt(factor) undoes the LowShelfUp multiplication by sqrt(factor): with
                // factor 48.25, 6946 Hz returns to about 1000 Hz.
                fShelfFreq = Math.Sqrt((fC / dB2fR) * fC);
            }
                // Other types return 0, as ShelfFreq2CutFreq does.
                return fShelfFreq;
        }

        /// <summary>
        /// CutFreqToShelfFreq at the internal cutoff gain threshold. The cut shelves an XML layer
        /// import names (Shelf12, Shelf24) keep their own gain, as the cutting low shelf
        /// (LowShelfDown) does, and convert as it does.
        /// </summary>
        public static double CutFreqToShelfFreq(double fC, double gain, double slope, DualRaisedCosineShelfType type) =>
            CutFreqToShelfFreq(fC, gain, slope, type == DualRaisedCosineShelfType.Shelf12 || type == DualRaisedCosineShelfType.Shelf24 ? DualRaisedCosineShelfType.LowShelfDown : type, InternalCutoffGainThreshold);

        /// <summary>
        /// ShelfFreq2CutFreq at the internal cutoff gain threshold, the inverse of the 4-argument
        /// CutFreqToShelfFreq (the same type mapping).
        /// </summary>
        public static double ShelfFreq2CutFreq(double f0, double gain, double slope, DualRaisedCosineShelfType type) =>
            ShelfFreq2CutFreq(f0, gain, slope, type == DualRaisedCosineShelfType.Shelf12 || type == DualRaisedCosineShelfType.Shelf24 ? DualRaisedCosineShelfType.LowShelfDown : type, InternalCutoffGainThreshold);
        
        /// <summary>
        /// Each call builds a new response object that owns its library coefficients and releases
        /// them when disposed, so every returned object needs its own Dispose.
        /// </summary>
        public static IFilterCoefficients GetCoefficients(DualRaisedCosineShelfType type, double frequencyA, double frequencyB, double gainA, double gainB, double slopeA, double slopeB)
        {
            return new DualRaisedCosineShelfCoefficients(COEFF_RESOLUTION, type, frequencyA, frequencyB, gainA, gainB, slopeA, slopeB);
        }

        /// <summary>
        /// Splits dGain into whole steps, truncated toward zero, and returns the size of one step,
        /// which is at least slope when any step fits. dGain 12 with slope 5 gives 2 steps of 6,
        /// and dGain -12 gives -2 steps of 6, so the result is positive either way. dGain 3 with
        /// slope 5 gives 0 steps and returns 3.
        /// </summary>
        private static double GetShelfTheta(double dGain, double slope)
        {
            int steps = (int)(dGain / slope);
            return steps == 0 ? Math.Abs(dGain) : dGain / steps;
        }

        /// <summary>
        /// Uses one bit of the type value as the RaisedCosineShelfType for a part. FilterA always
        /// reads bit 1 (mask 0x2). The other part also reads bit 1 when bits 31 and 4 are both set,
        /// and otherwise reads bit 2 (mask 0x4). The shifted bit is 0 or 1, so only enum members
        /// with those values can result.
        /// </summary>
        private static RaisedCosineShelfType GetShelfType(DualRaisedCosineShelfIdentifier identifier, DualRaisedCosineShelfType type)
        {
            if (identifier == DualRaisedCosineShelfIdentifier.FilterA)
            {
                var parseType = (byte)(((int)type & 0x0002) >> 1);
                return (RaisedCosineShelfType)parseType;
            }

            if (((int)type & (0x80000000 | 0x00000010)) == (0x80000000 | 0x00000010))
            {
                var parseType = (byte)(((int)type & 0x0002) >> 1);
                return (RaisedCosineShelfType)parseType;
            }

            {
                var parseType = (byte)(((int)type & 0x0004) >> 2);
                return (RaisedCosineShelfType)parseType;
            }
        }
        
        /// <summary>
        /// X is a frequency in Hz and Y a gain in dB, or 0 when the pivot carries no gain. Returns
        /// false with a default Point when the pair has no pivot, e.g. FilterB on LowCutA for the
        /// Frequency, FrequencyNoGain and Gain pivots.
        /// </summary>
        public static bool TryGetPivotFromParams(PivotType pivotType, DualRaisedCosineShelfIdentifier shelf, DualRaisedCosineShelfType type, double frequencyA, double frequencyB, double gainA, double gainB, double slopeA, double slopeB, object XSLOPE_GAINFC, out Point pivot)
        {
            // RawA uses only part A values for either shelf, and puts the frequency pivot at the
            // full gain rather than half of it.
            if (type == DualRaisedCosineShelfType.RawA)
            {
                switch (pivotType)
                {
                    case PivotType.Frequency:
                        pivot = new Point(frequencyA, gainA);
                        return true;
                    case PivotType.FrequencyNoGain:
                        pivot = new Point(frequencyA, 0);
                        return true;
                    case PivotType.Gain:
                        pivot = new Point(0, gainA);
                        return true;
                    case PivotType.SlopeLeft:
                        // Math.Pow(10, s * log10(2) * 0.5) is 2^(s/2): slopeA 2 at 1000 Hz puts
                        // the left pivot at 500 Hz and the right one at 2000 Hz, both at half the
                        // gain.
                        pivot = new Point(frequencyA * Math.Pow(MAX_SLOPE, -slopeA * m_logOf2 * 0.5), gainA * 0.5);
                        return true;
                    case PivotType.SlopeRight:
                        pivot = new Point(frequencyA * Math.Pow(MAX_SLOPE, slopeA * m_logOf2 * 0.5), gainA * 0.5);
                        return true;
                    default:
                        pivot = default(Point);
                        return false;
                }
            }

            if (type == DualRaisedCosineShelfType.LowCutA)
            {
                switch (pivotType)
                {
                    case PivotType.Frequency:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            // X is the geometric mean of the two frequencies: 100 and 400 Hz give
                            // 200 Hz. TryGetParamsFromPivot keeps this mean on the pivot when it
                            // moves the pair.
                            pivot = new Point(Math.Sqrt(frequencyA * frequencyB), gainA);
                            return true;
                        }
                        break;
                    case PivotType.FrequencyNoGain:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            pivot = new Point(Math.Sqrt(frequencyA * frequencyB), 0);
                            return true;
                        }
                        break;
                    case PivotType.Gain:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            pivot = new Point(0, gainA);
                            return true;
                        }
                        break;
                    case PivotType.SlopeLeft:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            // Part A's slope pivot lies left of frequencyA at 2^(-slopeA/2) times
                            // that frequency; part B's lies right of frequencyB at 2^(slopeB/2)
                            // times it. Both sit on the 0 dB line.
                            pivot = new Point(frequencyA * Math.Pow(MAX_SLOPE, -(slopeA * m_logOf2 * 0.5)), 0);
                        }
                        else
                        {
                            pivot = new Point(frequencyB * Math.Pow(MAX_SLOPE, (slopeB * m_logOf2 * 0.5)), 0);
                        }
                        return true;
                    case PivotType.SlopeRight:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            // The right pivot sits on the part's own frequency at half of gainA;
                            // moving it sets that frequency from X in TryGetParamsFromPivot.
                            pivot = new Point(frequencyA, gainA * 0.5);
                        }
                        else
                        {
                            pivot = new Point(frequencyB, gainA * 0.5);
                        }
                        return true;
                    default:
                        pivot = default(Point); 
                        return false;
                }

                pivot = default(Point);
                return false;
            }

            if (type == DualRaisedCosineShelfType.LowShelfUp || type == DualRaisedCosineShelfType.LowShelfDown)
            {
                switch (pivotType)
                {
                    case PivotType.Frequency:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            // Low shelf pivots show the cut frequency, not the stored shelf
                            // frequency, passed through CoerceFrequency and placed on the 0 dB
                            // line; only part A has them. Example: a -12 dB LowShelfDown at 1000
                            // Hz with slope 5 has cut frequency 125 Hz before coercion.
                            pivot = new Point(DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.ShelfFreq2CutFreq(frequencyA, gainA, slopeA, type, XSLOPE_GAINFC), DualRaisedCosineShelf.MIN_FREQUENCY, DualRaisedCosineShelf.MAX_FREQUENCY), 0);
                            return true;    
                        }
                        break;
                    case PivotType.FrequencyNoGain:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            pivot = new Point(DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.ShelfFreq2CutFreq(frequencyA, gainA, slopeA, type, XSLOPE_GAINFC), DualRaisedCosineShelf.MIN_FREQUENCY, DualRaisedCosineShelf.MAX_FREQUENCY), 0);
                            return true;    
                        }
                        break;
                    default:
                        pivot = default(Point); 
                        return false;
                }

                pivot = default(Point);
                return false;
            }
            
            // For all remaining types, the frequency and gain pivots sit at half the part's gain.
            switch (pivotType)
            {
                case PivotType.Frequency:
                    pivot = shelf == DualRaisedCosineShelfIdentifier.FilterA ? 
                        new Point(frequencyA, gainA * 0.5) : 
                        new Point(frequencyB, gainB * 0.5);
                    return true;
                case PivotType.FrequencyNoGain:
                    pivot = shelf == DualRaisedCosineShelfIdentifier.FilterA ? 
                        new Point(frequencyA, 0) : 
                        new Point(frequencyB, 0);
                    return true;
                case PivotType.Gain:
                    pivot = shelf == DualRaisedCosineShelfIdentifier.FilterA ? 
                        new Point(0, gainA * 0.5) : 
                        new Point(0, gainB * 0.5);
                    return true;
                case PivotType.SlopeLeft:
                {
                    double frequency, gain, slope;
                    if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                    {
                        frequency = frequencyA;
                        gain = gainA;
                        slope = slopeA;
                    }
                    else
                    {
                        frequency = frequencyB;
                        gain = gainB;
                        slope = slopeB;
                    }
                    // Slope pivots lie at 2^(∓slope/4) times the frequency, so slope 4 at 1000 Hz
                    // puts the left pivot at 500 Hz and the right one at 2000 Hz. For a Cut part
                    // the left pivot sits at a quarter of the gain and the right at three
                    // quarters; otherwise these heights swap.
                    pivot = GetShelfType(shelf, type) == RaisedCosineShelfType.Cut ? 
                        new Point(frequency * Math.Pow(MAX_SLOPE, -(slope * m_logOf2 * 0.25)), gain * 0.25) :
                        new Point(frequency * Math.Pow(MAX_SLOPE, -(slope * m_logOf2 * 0.25)), gain * 0.75);
                }
                    return true;
                case PivotType.SlopeRight:
                {
                    double frequency, gain, slope;
                    if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                    {
                        frequency = frequencyA;
                        gain = gainA;
                        slope = slopeA;
                    }
                    else
                    {
                        frequency = frequencyB;
                        gain = gainB;
                        slope = slopeB;
                    }
                    pivot = GetShelfType(shelf, type) == RaisedCosineShelfType.Cut ? 
                        new Point(frequency * Math.Pow(MAX_SLOPE, (slope * m_logOf2 * 0.25)), gain * 0.75) :
                        new Point(frequency * Math.Pow(MAX_SLOPE, (slope * m_logOf2 * 0.25)), gain * 0.25);
                }
                    
                    return true;
                default:
                    pivot = default(Point); 
                    return false;
            }
        }
        
        /// <summary>
        /// Writes into the ref parameters only the values the pivot controls, leaves the rest
        /// unchanged, and returns false when the pair has no mapping. Except for frequencies on the
        /// low shelf and LowCutA branches, the written values are not clamped here.
        /// </summary>
        public static bool TryGetParamsFromPivot(PivotType pivotType, DualRaisedCosineShelfIdentifier shelf, DualRaisedCosineShelfType type, object XSLOPE_GAINFC, Point pivot, ref double frequencyA, ref double frequencyB, ref double gainA, ref double gainB, ref double slopeA, ref double slopeB)
        {
            // Low shelf types accept only the two frequency pivots and do not check which part is
            // asked for; the pivot's Y is ignored and only frequencyA changes.
            if (type == DualRaisedCosineShelfType.LowShelfDown || type == DualRaisedCosineShelfType.LowShelfUp)
            {
                switch (pivotType)
                {
                    case PivotType.Frequency:
                        {
                            // X is coerced as a cut frequency, converted back to the shelf
                            // frequency with the current gainA and slopeA, then coerced again.
                            // With gain -12 and slope 5 on LowShelfDown, a pivot at 125 Hz
                            // converts to 1000 Hz before the final coercion.
                            double FCPivotX = DualRaisedCosineShelf.CoerceFrequency(pivot.X, DualRaisedCosineShelf.MIN_FREQUENCY, DualRaisedCosineShelf.MAX_FREQUENCY);
                            frequencyA = DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.CutFreqToShelfFreq(FCPivotX, gainA, slopeA, type, XSLOPE_GAINFC), DualRaisedCosineShelf.MIN_FREQUENCY, DualRaisedCosineShelf.MAX_FREQUENCY);
                        }
                        return true;

                    case PivotType.FrequencyNoGain:
                        {
                            double FCPivotX = DualRaisedCosineShelf.CoerceFrequency(pivot.X, DualRaisedCosineShelf.MIN_FREQUENCY, DualRaisedCosineShelf.MAX_FREQUENCY);
                            frequencyA = DualRaisedCosineShelf.CoerceFrequency(DualRaisedCosineShelf.CutFreqToShelfFreq(FCPivotX, gainA, slopeA, type, XSLOPE_GAINFC), DualRaisedCosineShelf.MIN_FREQUENCY, DualRaisedCosineShelf.MAX_FREQUENCY);
                        }
                        return true;
                    default:
                        return false;
                }
            }


            // RawA writes part A values directly. The slope formulas invert the 2^(±slope/2)
            // offsets: a left pivot at 500 Hz with frequencyA 1000 gives -2 * log2(0.5) = 2.
            if (type == DualRaisedCosineShelfType.RawA)
            {
                switch (pivotType)
                {
                    case PivotType.Frequency:
                        frequencyA = pivot.X;
                        gainA = pivot.Y;
                        return true;
                    case PivotType.FrequencyNoGain:
                        frequencyA = pivot.X;
                        return true;
                    case PivotType.Gain:
                        gainA = pivot.Y;
                        return true;
                    case PivotType.SlopeLeft:
                        slopeA = -2 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                        return true;
                    case PivotType.SlopeRight:
                        slopeA = 2 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                        return true;
                    default:
                        return false;
                }
            }

            if (type == DualRaisedCosineShelfType.LowCutA)
            {
                switch (pivotType)
                {
                    case PivotType.Frequency:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            // ratio is sqrt(frequencyA / frequencyB). Multiplying and dividing X
                            // by it keeps frequencyA / frequencyB and puts their geometric mean at
                            // X. Example: 400 and 100 Hz give ratio 2, and a pivot at 300 Hz gives
                            // 600 and 150 Hz.
                            double ratio = Math.Sqrt(frequencyA / frequencyB);
                            double frequencyAPreview = pivot.X * ratio;
                            double frequencyBPreview = pivot.X / ratio;
                            // If the pair would leave 20..20000 Hz, the bound being crossed is
                            // pinned and the other frequency is set through ratio squared, so the
                            // spacing holds and X is no longer the mean. Example: 400 and 100 Hz
                            // dragged to 15000 would give 30000, so frequencyA becomes 20000 and
                            // frequencyB 20000 / 4 = 5000. Only one bound is checked per move.
                            if (frequencyA >= frequencyB)
                            {
                                if (frequencyAPreview > 20000)
                                {
                                    double frequencyBPreview2 = 20000 / ratio;
                                    frequencyAPreview = 20000;
                                    frequencyBPreview = frequencyBPreview2 / ratio;
                                }
                                else if (frequencyBPreview < 20)
                                {
                                    frequencyAPreview = 20 * ratio * ratio;
                                    frequencyBPreview = 20;
                                }
                            }
                            else
                            {
                                if (frequencyBPreview > 20000)
                                {
                                    frequencyAPreview = 20000 * ratio * ratio;
                                    frequencyBPreview = 20000;
                                }
                                else if (frequencyAPreview < 20)
                                {
                                    double frequencyBPreview2 = 20 / ratio;
                                    frequencyAPreview = 20;
                                    frequencyBPreview = frequencyBPreview2 / ratio;
                                }
                            }

                            frequencyA = frequencyAPreview;
                            frequencyB = frequencyBPreview;
                            gainA = pivot.Y;
                            return true;
                        }
                        break;
                    // Same frequency pair move as the Frequency case, but gainA is left unchanged.
                    case PivotType.FrequencyNoGain:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            double ratio = Math.Sqrt(frequencyA / frequencyB);
                            double frequencyAPreview = pivot.X * ratio;
                            double frequencyBPreview = pivot.X / ratio;
                            if (frequencyA >= frequencyB)
                            {
                                if (frequencyAPreview > 20000)
                                {
                                    double frequencyBPreview2 = 20000 / ratio;
                                    frequencyAPreview = 20000;
                                    frequencyBPreview = frequencyBPreview2 / ratio;
                                }
                                else if (frequencyBPreview < 20)
                                {
                                    frequencyAPreview = 20 * ratio * ratio;
                                    frequencyBPreview = 20;
                                }
                            }
                            else
                            {
                                if (frequencyBPreview > 20000)
                                {
                                    frequencyAPreview = 20000 * ratio * ratio;
                                    frequencyBPreview = 20000;
                                }
                                else if (frequencyAPreview < 20)
                                {
                                    double frequencyBPreview2 = 20 / ratio;
                                    frequencyAPreview = 20;
                                    frequencyBPreview = frequencyBPreview2 / ratio;
                                }
                            }

                            frequencyA = frequencyAPreview;
                            frequencyB = frequencyBPreview;
                            return true;
                        }
                        break;
                    case PivotType.Gain:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            gainA = pivot.Y;
                            return true;
                        }
                        break;
                    case PivotType.SlopeLeft:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            // Inverts the LowCutA slope pivots: part A uses -2 * log2(X /
                            // frequencyA), part B uses +2 * log2(X / frequencyB).
                            slopeA = -2 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                        }
                        else
                        {
                            slopeB = 2 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                        }
                        return true;
                    case PivotType.SlopeRight:
                        if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                        {
                            // The right pivot moves the part's own frequency to X.
                            frequencyA = pivot.X;
                        }
                        else
                        {
                            frequencyB = pivot.X;
                        }
                        return true;
                    default:
                        pivot = default(Point); 
                        return false;
                }

                pivot = default(Point);
                return false;
            }

            // For the remaining types, pivots were drawn at half the gain, so Y is doubled back: a
            // Y of -3 sets a gain of -6.
            switch (pivotType)
            {
                case PivotType.Frequency:
                    if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                    {
                        frequencyA = pivot.X;
                        gainA = pivot.Y * 2;
                    }
                    else
                    {
                        frequencyB = pivot.X;
                        gainB = pivot.Y * 2;
                    }

                    return true;
                case PivotType.FrequencyNoGain:
                    if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                    {
                        frequencyA = pivot.X;
                    }
                    else
                    {
                        frequencyB = pivot.X;
                    }

                    return true;
                case PivotType.Gain:
                    if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                    {
                        gainA = pivot.Y * 2;
                    }
                    else
                    {
                        gainB = pivot.Y * 2;
                    }

                    return true;
                // slope = -4 * log2(X / frequency) inverts the 2^(-slope/4) left offset: X at 500
                // Hz with frequency 1000 gives slope 4. The slope is written unclamped.
                case PivotType.SlopeLeft:
                    if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                    {
                        if(GetShelfType(shelf, type) == RaisedCosineShelfType.Cut)
                            slopeA = -4 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                        else
                            slopeA = -4 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                    }
                    else
                    {
                        if(GetShelfType(shelf, type) == RaisedCosineShelfType.Cut)
                            slopeB = -4 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                        else
                            slopeB = -4 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                    }
                    return true;
                // slope = 4 * log2(X / frequency) inverts the right offset: X at 2000 Hz with
                // frequency 1000 gives 4, and X below the frequency gives a negative slope.
                case PivotType.SlopeRight:
                    if (shelf == DualRaisedCosineShelfIdentifier.FilterA)
                    {
                        if(GetShelfType(shelf, type) == RaisedCosineShelfType.Cut)
                            slopeA = 4 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                        else
                           slopeA = 4 * Math.Log10(pivot.X / frequencyA) * m_inverseLogOf2;
                    }
                    else
                    {
                        if(GetShelfType(shelf, type) == RaisedCosineShelfType.Cut)
                            slopeB = 4 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                        else
                            slopeB = 4 * Math.Log10(pivot.X / frequencyB) * m_inverseLogOf2;
                    }
                    return true;
                default:
                    pivot = default(Point); 
                    return false;
            }
        }

        /// <summary>
        /// FilterA is rejected unless the type has bits 31 and 0 set, and FilterB unless it has
        /// bits 31 and 2 set. After that, FilterB has no pivots on RawA and, on LowCutA, only
        /// pivots other than the frequency and gain ones; FilterA on the low shelves has only
        /// FrequencyNoGain. Every other pair returns true.
        /// </summary>
        public static bool IsPivotTypeSupported(DualRaisedCosineShelfIdentifier shelf, DualRaisedCosineShelfType type, PivotType pivotType)
        {
            if (shelf == DualRaisedCosineShelfIdentifier.FilterA && ((int)type & (0x80000000 | 0x00000001)) != (0x80000000 | 0x00000001)) return false;

            if (shelf == DualRaisedCosineShelfIdentifier.FilterB && ((int)type & (0x80000000 | 0x00000004)) != (0x80000000 | 0x00000004)) return false;
            if (shelf == DualRaisedCosineShelfIdentifier.FilterB && ((int)type & (0x80000000 | 0x00000004)) != (0x80000000 | 0x00000004)) return false;
            if (shelf == DualRaisedCosineShelfIdentifier.FilterB && type == DualRaisedCosineShelfType.RawA) return false;
            if (shelf == DualRaisedCosineShelfIdentifier.FilterB && type == DualRaisedCosineShelfType.LowCutA)
                return pivotType != PivotType.Frequency && pivotType != PivotType.FrequencyNoGain &&
                       pivotType != PivotType.Gain;

            // low shelf mode
            if (shelf == DualRaisedCosineShelfIdentifier.FilterA && (type == DualRaisedCosineShelfType.LowShelfUp || type == DualRaisedCosineShelfType.LowShelfDown))
                return pivotType == PivotType.FrequencyNoGain;

            return true;
        }


        /// <summary>
        /// Passes the value through Common.CoerceFrequency, clamps it to min..max, then rounds it
        /// to a whole number. Rounding after clamping keeps the result inside whole-number bounds
        /// such as the 20..20000 defaults; a value of 123.4 after the first step gives 123.
        /// </summary>
        public static double CoerceFrequency(double frequency, double min = DualRaisedCosineShelf.MIN_FREQUENCY, double max = DualRaisedCosineShelf.MAX_FREQUENCY) => Math.Round(Common.CoerceFrequency(frequency).Clamp(min, max));
        
        /// <summary>
        /// Rounds with the Round extension before clamping to the caller's min..max, which lets the
        /// gain coercers share it across different ranges.
        /// </summary>
        public static double CoerceGain(double gain, double min, double max) => gain.Round(1).Clamp(min, max);
        
        /// <summary>
        /// Same round-then-clamp, fixed to MIN_SLOPE..MAX_SLOPE.
        /// </summary>
        public static double CoerceSlope(double slope) => slope.Round(2).Clamp(MIN_SLOPE, MAX_SLOPE);
        
        #endregion
        
        #region Private Constants
        /// <summary>
        /// Precomputed log10(2) and its inverse. Multiplying a log10 ratio by m_inverseLogOf2 gives
        /// a log2 ratio, and m_logOf2 in the power with base MAX_SLOPE produces powers of 2.
        /// </summary>
        private static readonly double m_logOf2 = Math.Log10(2);
        private static readonly double m_inverseLogOf2 = 1 / Math.Log10(2);
        #endregion

        #region Private Instancers Classes

        /// <summary>
        /// Keeps the four shared coercers in its own static fields. They are built during
        /// Instancer's type initialization, no later than the first coercer property read, and
        /// every read returns the same instance.
        /// </summary>
        private static class Instancer
        {
            #region Internal Static Readonly Properties
            
            internal static readonly DoubleChangeableValueCoercer _FrequencyCoercer = new DefaultFrequencyCoercer();
            internal static readonly DoubleChangeableValueCoercer _SlopeCoercer = new DefaultSlopeCoercer();
            /// <summary>
            /// The two DefaultGainCoercer instances differ only in range: MIN_GAIN..MAX_GAIN and
            /// BOUND_MIN_GAIN..BOUND_MAX_GAIN.
            /// </summary>
            internal static readonly DoubleChangeableValueCoercer _GainCoercer = new DefaultGainCoercer(DualRaisedCosineShelf.MIN_GAIN, DualRaisedCosineShelf.MAX_GAIN);
            internal static readonly DoubleChangeableValueCoercer _BoundGainCoercer = new DefaultGainCoercer(DualRaisedCosineShelf.BOUND_MIN_GAIN, DualRaisedCosineShelf.BOUND_MAX_GAIN);

            #endregion

        }

        #endregion

        #region Public Nested Classes

        /// <summary>
        /// Coerces through CoerceFrequency with its default 20..20000 Hz range; the parameter
        /// argument is not used.
        /// </summary>
        public class DefaultFrequencyCoercer : DoubleChangeableValueCoercer
        {
            #region Constructors

            public DefaultFrequencyCoercer() : base(DualRaisedCosineShelf.MIN_FREQUENCY, DualRaisedCosineShelf.MAX_FREQUENCY,
                1, 10) { }

            #endregion

            public override double Coerce(double value, object parameter) =>
                DualRaisedCosineShelf.CoerceFrequency(value);
        }

        /// <summary>
        /// Coerces within the Minimum and Maximum given to the base, so one class serves both gain
        /// ranges.
        /// </summary>
        public class DefaultGainCoercer : DoubleChangeableValueCoercer
        {
            #region Constructors

            public DefaultGainCoercer(double min = DualRaisedCosineShelf.MIN_GAIN, double max = DualRaisedCosineShelf.MAX_GAIN) : base(min, max,
                0.1, 1) { }

            #endregion

            public override double Coerce(double value, object parameter) =>
                DualRaisedCosineShelf.CoerceGain(value, Minimum, Maximum);
        }

        /// <summary>
        /// Coerces through CoerceSlope, always within MIN_SLOPE..MAX_SLOPE.
        /// </summary>
        public class DefaultSlopeCoercer : DoubleChangeableValueCoercer
        {
            #region Constructors

            public DefaultSlopeCoercer() : base(DualRaisedCosineShelf.MIN_SLOPE, DualRaisedCosineShelf.MAX_SLOPE,
                0.01, DualRaisedCosineShelf.MAX_SLOPE / 10) { }

            #endregion

            public override double Coerce(double value, object parameter) =>
                DualRaisedCosineShelf.CoerceSlope(value);
        }
        
        #endregion

        #region Private Nested Classes

        /// <summary>
        /// Wraps one library coefficient set and exposes its response in decibels and degrees;
        /// disposing the wrapper disposes the wrapped set.
        /// </summary>
        private class DualRaisedCosineShelfCoefficients : DisposableBase, IFilterCoefficients
        {
            #region Private Readonly Fields

            private readonly LibRCosFilter.DualRaisedCosineShelf.Coefficients m_coefficients;

            #endregion

            #region Constructors
            
            /// <summary>
            /// The public constructor only casts the type enum to uint for the library call.
            /// </summary>
            public DualRaisedCosineShelfCoefficients(int coefficientsNumber, DualRaisedCosineShelfType type, double frequencyA, double frequencyB, double gainA, double gainB, double slopeA, double slopeB) : this(coefficientsNumber, (uint)type, frequencyA, frequencyB, gainA, gainB, slopeA, slopeB
                )
            {
            }

            private DualRaisedCosineShelfCoefficients(int coefficientsNumber, uint type, double frequencyA, double frequencyB, double gainA, double gainB, double slopeA, double slopeB)
            {
                m_coefficients = LibRCosFilter.DualRaisedCosineShelf.CalculateCoefficients(coefficientsNumber, type, frequencyA, frequencyB, gainA, gainB, slopeA, slopeB);
            }
            
            #endregion
            
            #region IFilterCoefficients Implementation

            public void GetOutputSamples(double frequency, out double magnitude, out double phase)
            {
                // The library's raw magnitude and phase are converted with
                // Common.ConvertToDecibels and Common.ConvertToDegrees before being returned.
                m_coefficients.GetOutputSamples(frequency, out var mag, out var ph);
                magnitude = Common.ConvertToDecibels(mag);
                phase = Common.ConvertToDegrees(ph);
            }
            #endregion

            #region DisposableBase Overrides

            protected override void DisposeManagedResources()
            {
                // The wrapped set is released before the base class runs its own disposal.
                m_coefficients?.Dispose();
                base.DisposeManagedResources();
            }
            
            #endregion
        }

        #endregion
    }
}
