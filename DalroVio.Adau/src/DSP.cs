using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Adau
{
    /// <summary>
    /// Conversions of the user values (dB, ms, Hz, V, W) into the parameter words of the ADAU DSP.
    /// </summary>
    /// <remarks>
    /// Every word is returned in BitConverter byte order; the writers (AdauHelper) swap it where the
    /// wire needs it. Levels are 5.23 fixed point (1.0 = 0x00800000), times and frequencies are taken
    /// at the DSP sample rate. Filter words are the normalized biquad coefficients of
    /// y = b0·x + b1·x[-1] + b2·x[-2] - a1·y[-1] - a2·y[-2].
    /// The limiter thresholds are taken relative to the full scale of the power module: the largest
    /// peak (V) and RMS (W) threshold that the models fitted with that module allow.
    /// </remarks>
    public static class DSP
    {
        #region Consts
        /// <summary>
        /// DSP sample rate in Hz.
        /// </summary>
        private const double SampleRate = 48000d;
        /// <summary>
        /// The high resolution delay counts 1/1000 of a sample.
        /// </summary>
        private const double HighDelayResolution = 1000d;
        /// <summary>
        /// Number of fractional bits of the 5.23 format.
        /// </summary>
        private const int FractionalBits = 23;
        /// <summary>
        /// Largest and smallest value a 5.23 word holds.
        /// </summary>
        private const double FixedMaximum = 16d - 1d / (1 << FractionalBits);
        private const double FixedMinimum = -16d;
        /// <summary>
        /// Slope covered by one biquad section, in dB/octave.
        /// </summary>
        private const double SectionSlope = 12d;
        #endregion

        #region Power modules
        /// <summary>
        /// Full scale output of each power module: peak voltage (V) and power (W), the largest limiter
        /// thresholds its models allow.
        /// </summary>
        private static readonly Dictionary<PowerModuleType, Tuple<double, double>> m_FullScale = new Dictionary<PowerModuleType, Tuple<double, double>>
        {
            { PowerModuleType.Adau14D400W, Tuple.Create(85d, 1500d) },
            { PowerModuleType.Adau20D800W, Tuple.Create(135d, 1500d) },
            { PowerModuleType.Adau_MDriveDspL, Tuple.Create(400d, 10000d) },
            { PowerModuleType.DIGIMOD_400W, Tuple.Create(92d, 1700d) },
            { PowerModuleType.DIGIMOD_800W, Tuple.Create(130d, 1700d) },
            { PowerModuleType.DigiMod1000, Tuple.Create(72d, 1700d) },
            { PowerModuleType.DigiMod2000PfcDspLite, Tuple.Create(130d, 1700d) },
            { PowerModuleType.DigiMod2004, Tuple.Create(108d, 1700d) },
            { PowerModuleType.DigiMod2004Pfc2DspLite, Tuple.Create(108d, 800d) },
            { PowerModuleType.DigiMod3000Dsp, Tuple.Create(135d, 1200d) },
            { PowerModuleType.DigiMod3004Pfc2DspLite, Tuple.Create(140d, 1200d) },
            { PowerModuleType.DigiModDspD800, Tuple.Create(140d, 1700d) },
            { PowerModuleType.DigiMod_3004_PFC4_DSP_L, Tuple.Create(140d, 1200d) },
            { PowerModuleType.DspLite_DSPL, Tuple.Create(120d, 1250d) },
            { PowerModuleType.FourHC_DSPLite, Tuple.Create(78d, 400d) },
            { PowerModuleType.IpalDspL, Tuple.Create(200d, 2500d) },
            { PowerModuleType.M_SERIES_50_Q_UNIVERSAL, Tuple.Create(135d, 1500d) },
            { PowerModuleType.MiniMod4DSP_LITE_LINE_LEVEL, Tuple.Create(38d, 100d) },
            { PowerModuleType.PLDCELL_HP, Tuple.Create(53d, 350d) },
            { PowerModuleType.PSM400, Tuple.Create(92d, 1700d) },
            { PowerModuleType.Pfc800, Tuple.Create(140d, 1700d) }
        };

        /// <summary>
        /// Full scale peak voltage of the power module; a module without an entry throws KeyNotFoundException.
        /// </summary>
        private static double GetFullScaleVoltage(PowerModuleType powerModule)
        {
            return m_FullScale[powerModule].Item1;
        }

        /// <summary>
        /// Full scale power of the power module; a module without an entry throws KeyNotFoundException.
        /// </summary>
        private static double GetFullScalePower(PowerModuleType powerModule)
        {
            return m_FullScale[powerModule].Item2;
        }
        #endregion

        #region Basic words
        /// <summary>
        /// 5.23 fixed point word of the value, saturated to the format range.
        /// </summary>
        private static int ToFixedPoint(double value)
        {
            if (value > FixedMaximum)
                value = FixedMaximum;
            else if (value < FixedMinimum)
                value = FixedMinimum;

            return (int)Math.Round(value * (1 << FractionalBits));
        }

        private static byte[] GetFixedPointBytes(double value)
        {
            return BitConverter.GetBytes(ToFixedPoint(value));
        }

        /// <summary>
        /// Delay in milliseconds as a whole number of samples (4 bytes).
        /// </summary>
        public static byte[] ConvertDelay(double delay)
        {
            return BitConverter.GetBytes((int)Math.Round(delay * SampleRate / 1000d));
        }

        /// <summary>
        /// Delay in milliseconds for the high resolution delay line (2 bytes, 1/1000 of a sample each).
        /// </summary>
        public static byte[] ConvertHDelay(double delay)
        {
            return BitConverter.GetBytes((ushort)Math.Round(delay * SampleRate * HighDelayResolution / 1000d));
        }

        /// <summary>
        /// Gain in dB as a linear 5.23 word; a mute gives 0, the phase reverse a negative word.
        /// </summary>
        public static void ConvertGain(double gain, out byte[] value, bool mute = false, bool invertPhase = false)
        {
            var linear = mute ? 0d : Math.Pow(10d, gain / 20d);
            if (invertPhase)
                linear = -linear;

            value = GetFixedPointBytes(linear);
        }

        /// <summary>
        /// Damping factor as a 5.23 word.
        /// </summary>
        public static byte[] GetDampingFactor(double dampingFactor)
        {
            return GetFixedPointBytes(dampingFactor);
        }

        /// <summary>
        /// Pilot tone detector threshold (an RMS level, as a fraction of full scale) as a 5.23 word.
        /// The sources give no scale per detector block, so each block takes the same.
        /// </summary>
        public static int GetThresholdFromRMS(double threshold, DSPProcessingBlocks blockId)
        {
            return ToFixedPoint(threshold);
        }

        /// <summary>
        /// Tone generator amplitude: the RMS amplitude of a sine as its peak value.
        /// </summary>
        public static byte[] GetTgGainFromRMSAmplitude(double gain)
        {
            return GetFixedPointBytes(gain * Math.Sqrt(2d));
        }

        /// <summary>
        /// Tone generator frequency in Hz as a fraction of the sample rate.
        /// </summary>
        public static byte[] GetTgFrequency(double frequency)
        {
            return GetFixedPointBytes(frequency / SampleRate);
        }

        /// <summary>
        /// Tone generator switch: 1.0 on, 0 off.
        /// </summary>
        public static byte[] GetTgEnable(bool enable)
        {
            return GetFixedPointBytes(enable ? 1d : 0d);
        }
        #endregion

        #region Limiters
        /// <summary>
        /// Peak limiter: the threshold (V) against the module's full scale voltage sets the gain in
        /// front of the limiter (full scale / threshold) and the gain after it (its inverse); a disabled
        /// limiter gets unity gains, so it acts at full scale only. Hold time and release time are in ms.
        /// </summary>
        public static void ConvertPeakLimiter(int adauDspType, PowerModuleType powerModule, bool enable, double threshold, double holdTime, double releaseTime,
            out byte[] preGain, out byte[] postGain, out byte[] holdSamples, out byte[] releaseRate)
        {
            var ratio = enable ? threshold / GetFullScaleVoltage(powerModule) : 1d;

            GetLimiterGains(ratio, out preGain, out postGain);
            holdSamples = GetSamples(holdTime);
            releaseRate = GetTimeConstant(releaseTime);
        }

        /// <summary>
        /// RMS limiter: the threshold (W) against the module's full scale power gives the amplitude
        /// ratio sqrt(threshold / full scale), which sets the gains as for the peak limiter. Attack, hold
        /// and release times are in ms.
        /// </summary>
        public static void ConvertRMSLimiter(int adauDspType, PowerModuleType powerModule, bool enable, double threshold, double attackTime, double holdTime, double releaseTime,
            out byte[] preGain, out byte[] postGain, out byte[] attackRate, out byte[] holdSamples, out byte[] releaseRate)
        {
            var ratio = enable ? Math.Sqrt(threshold / GetFullScalePower(powerModule)) : 1d;

            GetLimiterGains(ratio, out preGain, out postGain);
            attackRate = GetTimeConstant(attackTime);
            holdSamples = GetSamples(holdTime);
            releaseRate = GetTimeConstant(releaseTime);
        }

        private static void GetLimiterGains(double ratio, out byte[] preGain, out byte[] postGain)
        {
            preGain = GetFixedPointBytes(1d / ratio);
            postGain = GetFixedPointBytes(ratio);
        }

        private static byte[] GetSamples(double time)
        {
            return BitConverter.GetBytes((int)Math.Round(time * SampleRate / 1000d));
        }

        /// <summary>
        /// One pole smoothing coefficient of a time constant in ms (0 gives 1, an immediate step).
        /// </summary>
        private static byte[] GetTimeConstant(double time)
        {
            var samples = time * SampleRate / 1000d;
            return GetFixedPointBytes(samples <= 0d ? 1d : 1d - Math.Exp(-1d / samples));
        }
        #endregion

        #region Filters
        /// <summary>
        /// Coefficients of one parametric filter; a disabled filter passes the signal unchanged.
        /// Gain is in dB, slope in dB/octave (shelving filters without their own slope).
        /// </summary>
        public static void ConverterParametricFilter(bool enable, ParametricFilterType type, double frequency, double gain, double q, double slope,
            out byte[] b0, out byte[] b1, out byte[] b2, out byte[] a1, out byte[] a2)
        {
            var coefficients = enable ? GetParametricCoefficients(type, frequency, gain, q, slope) : GetBypassCoefficients();
            ToBytes(coefficients, out b0, out b1, out b2, out a1, out a2);
        }

        /// <summary>
        /// Coefficients of a crossover filter made of one section per 12 dB/octave of slope (rounded
        /// up): Butterworth, Linkwitz-Riley (two Butterworth of half the order) or Bessel sections, odd
        /// orders ending with a first order section. A disabled crossover passes the signal unchanged.
        /// </summary>
        public static void ConverterCrossoverFilter(bool enable, CrossoverFilterKind kind, CrossoverFilterAlignment alignment, double frequency, double slope,
            out int numOfFilters, out byte[][] b0, out byte[][] b1, out byte[][] b2, out byte[][] a1, out byte[][] a2)
        {
            numOfFilters = (int)Math.Ceiling(slope / SectionSlope);
            b0 = new byte[numOfFilters][];
            b1 = new byte[numOfFilters][];
            b2 = new byte[numOfFilters][];
            a1 = new byte[numOfFilters][];
            a2 = new byte[numOfFilters][];

            var order = (int)Math.Round(slope / 6d);
            var sections = GetCrossoverSections(alignment, order);
            var highPass = kind == CrossoverFilterKind.HighPass;

            for (var i = 0; i < numOfFilters; i++)
            {
                double[] coefficients;
                if (!enable || i >= sections.Count)
                    coefficients = GetBypassCoefficients();
                else if (sections[i] <= 0d)
                    coefficients = GetFirstOrderCoefficients(highPass, frequency);
                else
                    coefficients = highPass
                        ? GetParametricCoefficients(ParametricFilterType.HighPass, frequency, 0d, sections[i], 0d)
                        : GetParametricCoefficients(ParametricFilterType.LowPass, frequency, 0d, sections[i], 0d);

                ToBytes(coefficients, out b0[i], out b1[i], out b2[i], out a1[i], out a2[i]);
            }
        }

        /// <summary>
        /// Q of each section of the crossover; 0 stands for a first order section.
        /// </summary>
        private static List<double> GetCrossoverSections(CrossoverFilterAlignment alignment, int order)
        {
            var sections = new List<double>();
            if (order <= 0)
                return sections;

            if (alignment == CrossoverFilterAlignment.LinkwitzRiley && order % 2 == 0)
            {
                var half = GetButterworthSections(order / 2);
                // Two first order sections make one second order section with Q 0.5.
                foreach (var q in half)
                {
                    if (q > 0d)
                    {
                        sections.Add(q);
                        sections.Add(q);
                    }
                    else
                        sections.Add(0.5d);
                }
                return sections;
            }

            if (alignment == CrossoverFilterAlignment.Bessel && order < m_BesselSections.Length)
            {
                sections.AddRange(m_BesselSections[order]);
                return sections;
            }

            return GetButterworthSections(order);
        }

        private static List<double> GetButterworthSections(int order)
        {
            var sections = new List<double>();
            for (var k = 1; k <= order / 2; k++)
            {
                sections.Add(1d / (2d * Math.Sin((2 * k - 1) * Math.PI / (2d * order))));
            }
            if (order % 2 != 0)
                sections.Add(0d);

            return sections;
        }

        /// <summary>
        /// Section Q of the Bessel filters of order 0 to 8 (0: first order section).
        /// </summary>
        private static readonly double[][] m_BesselSections =
        {
            new double[0],
            new[] { 0d },
            new[] { 0.5773 },
            new[] { 0.6910, 0d },
            new[] { 0.5219, 0.8055 },
            new[] { 0.5635, 0.9165, 0d },
            new[] { 0.5103, 0.6112, 1.0234 },
            new[] { 0.5324, 0.6608, 1.1262, 0d },
            new[] { 0.5060, 0.5596, 0.7109, 1.2258 }
        };

        private static double[] GetBypassCoefficients()
        {
            return new[] { 1d, 0d, 0d, 0d, 0d };
        }

        private static double[] GetFirstOrderCoefficients(bool highPass, double frequency)
        {
            var k = Math.Tan(Math.PI * frequency / SampleRate);
            var norm = 1d / (1d + k);
            return highPass
                ? new[] { norm, -norm, 0d, (k - 1d) * norm, 0d }
                : new[] { k * norm, k * norm, 0d, (k - 1d) * norm, 0d };
        }

        /// <summary>
        /// Normalized biquad { b0, b1, b2, a1, a2 } of the filter type.
        /// </summary>
        private static double[] GetParametricCoefficients(ParametricFilterType type, double frequency, double gain, double q, double slope)
        {
            var w0 = 2d * Math.PI * frequency / SampleRate;
            var cos = Math.Cos(w0);
            var sin = Math.Sin(w0);
            var a = Math.Pow(10d, gain / 40d);
            var alpha = sin / (2d * (q > 0d ? q : 0.7071));

            switch (type)
            {
                case ParametricFilterType.LowShelving3: return GetShelf(false, a, cos, sin, 3d);
                case ParametricFilterType.LowShelving6: return GetShelf(false, a, cos, sin, 6d);
                case ParametricFilterType.LowShelving9: return GetShelf(false, a, cos, sin, 9d);
                case ParametricFilterType.LowShelving12: return GetShelf(false, a, cos, sin, 12d);
                case ParametricFilterType.LowShelving15: return GetShelf(false, a, cos, sin, 15d);
                case ParametricFilterType.LowShelf18: return GetShelf(false, a, cos, sin, 18d);
                case ParametricFilterType.LowShelf24: return GetShelf(false, a, cos, sin, 24d);
                case ParametricFilterType.LowShelf36: return GetShelf(false, a, cos, sin, 36d);
                case ParametricFilterType.LowShelving: return GetShelf(false, a, cos, sin, slope);
                case ParametricFilterType.HighShelving3: return GetShelf(true, a, cos, sin, 3d);
                case ParametricFilterType.HighShelving6: return GetShelf(true, a, cos, sin, 6d);
                case ParametricFilterType.HighShelving9: return GetShelf(true, a, cos, sin, 9d);
                case ParametricFilterType.HighShelving12: return GetShelf(true, a, cos, sin, 12d);
                case ParametricFilterType.HighShelving15: return GetShelf(true, a, cos, sin, 15d);
                case ParametricFilterType.HighShelf18: return GetShelf(true, a, cos, sin, 18d);
                case ParametricFilterType.HighShelf24: return GetShelf(true, a, cos, sin, 24d);
                case ParametricFilterType.HighShelf36: return GetShelf(true, a, cos, sin, 36d);
                case ParametricFilterType.HighShelving: return GetShelf(true, a, cos, sin, slope);
                case ParametricFilterType.LowPass:
                    return Normalize((1d - cos) / 2d, 1d - cos, (1d - cos) / 2d, 1d + alpha, -2d * cos, 1d - alpha);
                case ParametricFilterType.HighPass:
                    return Normalize((1d + cos) / 2d, -(1d + cos), (1d + cos) / 2d, 1d + alpha, -2d * cos, 1d - alpha);
                case ParametricFilterType.BandPass:
                    return Normalize(alpha, 0d, -alpha, 1d + alpha, -2d * cos, 1d - alpha);
                case ParametricFilterType.BandStop:
                    return Normalize(1d, -2d * cos, 1d, 1d + alpha, -2d * cos, 1d - alpha);
                case ParametricFilterType.AllPass:
                    return Normalize(1d - alpha, -2d * cos, 1d + alpha, 1d + alpha, -2d * cos, 1d - alpha);
                case ParametricFilterType.LowpassFirstOrder:
                case ParametricFilterType.LowPassFirstOrder12:
                    return GetFirstOrderCoefficients(false, frequency);
                case ParametricFilterType.HighpassFirstOrder:
                    return GetFirstOrderCoefficients(true, frequency);
                default:
                    // Peaking
                    return Normalize(1d + alpha * a, -2d * cos, 1d - alpha * a, 1d + alpha / a, -2d * cos, 1d - alpha / a);
            }
        }

        /// <summary>
        /// Shelving biquad; the slope in dB/octave sets the shelf slope S (12 dB/octave is S = 1).
        /// </summary>
        private static double[] GetShelf(bool high, double a, double cos, double sin, double slope)
        {
            var s = slope > 0d ? slope / SectionSlope : 1d;
            var alpha = sin / 2d * Math.Sqrt((a + 1d / a) * (1d / s - 1d) + 2d);
            var twoSqrtAAlpha = 2d * Math.Sqrt(a) * alpha;

            if (high)
                return Normalize(
                    a * ((a + 1d) + (a - 1d) * cos + twoSqrtAAlpha),
                    -2d * a * ((a - 1d) + (a + 1d) * cos),
                    a * ((a + 1d) + (a - 1d) * cos - twoSqrtAAlpha),
                    (a + 1d) - (a - 1d) * cos + twoSqrtAAlpha,
                    2d * ((a - 1d) - (a + 1d) * cos),
                    (a + 1d) - (a - 1d) * cos - twoSqrtAAlpha);

            return Normalize(
                a * ((a + 1d) - (a - 1d) * cos + twoSqrtAAlpha),
                2d * a * ((a - 1d) - (a + 1d) * cos),
                a * ((a + 1d) - (a - 1d) * cos - twoSqrtAAlpha),
                (a + 1d) + (a - 1d) * cos + twoSqrtAAlpha,
                -2d * ((a - 1d) + (a + 1d) * cos),
                (a + 1d) + (a - 1d) * cos - twoSqrtAAlpha);
        }

        private static double[] Normalize(double b0, double b1, double b2, double a0, double a1, double a2)
        {
            return new[] { b0 / a0, b1 / a0, b2 / a0, a1 / a0, a2 / a0 };
        }

        private static void ToBytes(double[] coefficients, out byte[] b0, out byte[] b1, out byte[] b2, out byte[] a1, out byte[] a2)
        {
            b0 = GetFixedPointBytes(coefficients[0]);
            b1 = GetFixedPointBytes(coefficients[1]);
            b2 = GetFixedPointBytes(coefficients[2]);
            a1 = GetFixedPointBytes(coefficients[3]);
            a2 = GetFixedPointBytes(coefficients[4]);
        }
        #endregion
    }
}
