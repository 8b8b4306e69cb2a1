/*
 * Converts a PELLARA grey box preset file into settings on a KDSP amplifier. GetPELLARASettings
 * reads a .gyx file into a GreyBox and relabels its legs. FillAmplifierWithGreyBox then maps each
 * leg onto the channel at the same position in module 0. For each such channel it fills the output
 * delay, gain and polarity, the custom FIR, the crossovers, the input EQ shelves, the ten-band
 * parametric EQ, and the RMS and peak limiters. Private helpers do the unit conversions between
 * milliseconds, dBu, volts and watts, and the conversion of PELLARA Q values. No state is kept
 * between calls apart from the read-only coefficient tables and a reference model.
 */
using Armonia.Common;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Models.KDSPSeries.InputEqualizer;
using DalroVio.Audio.Models.KDSPSeries.OutputEqualizer;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using DualRaisedCosineShelfType = DalroVio.Audio.Common.Filters.Enums.DualRaisedCosineShelfType;
using ParametricFilterType = DalroVio.Audio.Common.Filters.Enums.ParametricFilterType;
using CrossoverFilterAlignment = DalroVio.Audio.Common.Filters.Enums.CrossoverFilterAlignment;

namespace DalroVio.Audio.Extensions.GreyBoxes
{
    /// <summary>
    /// PELLARA grey box .gyx file loading utilities.
    /// </summary>
    public static class PELLARAHelper
    {
        public const string PELLARA_GREYBOX_EXTENSION = ".gyx";

        /// <summary>
        /// Number of parametric filter slots reserved at each end of the filter list for a bounded
        /// high pass or low pass. Each slot is one cascaded section of at most BOUNDED_MAX_SLOPE
        /// dB/oct.
        /// </summary>
        private const int BOUNDED_PARAMETRIC_FILTERS = 3;
        private const float BOUNDED_MAX_SLOPE = 12f;
        /// <summary>
        /// Locking states written to every filter, limiter and equalizer component this class
        /// touches, so the imported settings end up locked.
        /// </summary>
        private const LockingType FILTER_VISIBILITY = LockingType.Locked;
        private const LockingType LIMITER_VISIBILITY = LockingType.Locked;
        private const LockingType EQUALIZER_VISIBILITY = LockingType.Locked;

        /// <summary>
        /// Q tables indexed by the coefficientIndex formula in BoundaryAllowable2ParametricFilters.
        /// A single section uses index 0, two sections use 1–2, and three sections use 3–5, with
        /// one entry per cascaded section.
        /// </summary>
        private static readonly float[] Q_LR = new float[] { 0.5f, 0.707f, 0.707f, 1, 1, 0.5f, 0.5412f, 0.5412f, 1.3065f, 1.3065f };
        private static readonly float[] Q_Butter = new float[] { 0.707f, 0.5411f, 1.3072f, 0.5177f, 0.7071f, 1.932f, 0.5098f, 0.6013f, 0.8999f, 2.5628f };
        /// <summary>
        /// Bessel frequency factors share the index layout of Q_Bessel. The corner frequency is
        /// divided by the factor for high pass and multiplied by it for low pass.
        /// </summary>
        private static readonly float[] Fc_Bessel = new float[] { 1.274f, 1.419f, 1.591f, 1.606f, 1.691f, 1.907f, 1.784f, 1.838f, 1.958f, 2.196f };
        private static readonly float[] Q_Bessel = new float[] { 0.577f, 0.522f, 0.806f, 0.51f, 0.611f, 1.023f, 0.506f, 0.56f, 0.711f, 1.226f };
        /// <summary>
        /// Used only to look up the maximum output voltage limits for the peak limiter threshold.
        /// </summary>
        private static readonly BaseKDSPModel m_ReferenceModel = new K10DSPModel();

        // converts from millisecond to second with a threshold
        /// <summary>
        /// converts from millisecond to second with a threshold
        /// </summary>
        /// <param name="value">value in ms</param>
        /// <param name="minRes">value in seconds. min threshold</param>
        /// <returns>double value as time in seconds</returns>
        private static double ms2s(double value, double minRes = 1e-3)
        {
            // The result is floored at minRes. For example, 5 ms gives 0.005 s, while 0.5 ms would
            // give 0.0005 s, which is below the 1e-3 floor, so 0.001 is returned.
            return (((value / 1000) > minRes) ? (value / 1000) : minRes);
        }

        /// <summary>
        /// converts from a dBu value to RMS Volt value
        /// </summary>
        /// <param name="value">The dBu value</param>
        /// <returns>The RMS Voltage</returns>
        private static double dBu2RMSVolt(double value)
        {
            // 0 dBu gives 0.775 V, and +20 dBu gives 0.775 × 10 = 7.75 V.
            return 0.775 * Math.Pow(10, value / 20);
        }

        /// <summary>
        /// converts from a dB value to dBu value
        /// </summary>
        /// <param name="value">The dB value</param>
        /// <returns>The dBu value</returns>
        private static double dB2dBu(double value)
        {
            // Despite the name, the input is treated as an RMS voltage relative to 0.775 V, and
            // the result is rounded to one decimal. 7.75 V gives 20.0.
            return Math.Round(20 * Math.Log10(value / 0.775), 1);
        }

        /// <summary>
        /// converts from a dBu to Watt value
        /// </summary>
        /// <param name="value">The dBu value</param>
        /// <returns>The Watt value</returns>
        private static double dBu2Watt(double value)
        {
            // Squares the RMS voltage and divides it by 8. For example, 20 dBu gives 7.75 V, and
            // 60.06 / 8 ≈ 7.5.
            return Math.Pow(dBu2RMSVolt(value), 2) / 8;
        }

        /// <summary>
        /// converts from a dBu to Peak Voltage value
        /// </summary>
        /// <param name="value">The dBu value</param>
        /// <returns>The Peak Volt value</returns>
        private static double dBu2PeakVolt(double value)
        {
            // 0 dBu gives 0.775 × 1.414 ≈ 1.096 V peak.
            return dBu2RMSVolt(value) * Math.Sqrt(2);
        }

        /// <summary>
        /// Gets the Q factor for a parametric filter from an PELLARA Q.
        /// </summary>
        /// <param name="linearGain">The linearGain is defined by 10^(dB_gain/20).</param>
        /// <param name="pellaraQ">The EAWQ.</param>
        /// <returns></returns>
        private static double GetQFromPellaraQ(double linearGain, double pellaraQ)
        {
            double k;

            // k is chosen piecewise by linear gain: above 2, between 0.5 and 2, or 0.5 and below.
            // In each branch the square root stays real, because g² − 2 > 0 when g > 2 and 1 − 2g²
            // > 0 when g ≤ 0.5.
            if (linearGain > 2)
            {
                k = linearGain / Math.Pow((Math.Pow(linearGain, 2) - 2), 0.5);
            }
            else if (linearGain > 0.5)
            {
                k = Math.Pow(linearGain, 0.5);
            }
            else
            {
                k = linearGain / Math.Pow((1 - 2 * Math.Pow(linearGain, 2)), 0.5);
            }

            // At 0 dB (g = 1), k = 1 and Q equals pellaraQ. At g = 4 (about +12 dB), k = 4/√14 ≈
            // 1.069, so Q ≈ pellaraQ × 1.069 / 2 ≈ 0.534 × pellaraQ.
            double Q = pellaraQ * k / Math.Pow(linearGain, 0.5);
            return Q;
        }

        /// <summary>
        /// Gets the PELLARA greybox setting from a .gyx user preset
        /// </summary>
        /// <param name="path">The full path of the file.</param>
        /// <returns></returns>
        public static GreyBox GetPELLARASettings(string path)
        {
            // Any failure, whether opening the file or parsing it, is swallowed and reported as a
            // null return, so callers must check for null.
            try
            {
                using (FileStream GyxStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader breader = new BinaryReader(GyxStream))
                    {
                        GreyBox outGreybox = new GreyBox();
                        outGreybox.Parse(breader);

                        // fix leg labels
                        foreach (Leg leg in outGreybox.Legs)
                        {
                            // Legs with Id −1 keep their parsed label. Labels are rewritten once
                            // per parse, so a freshly loaded file never gets a doubled prefix.
                            if (leg.Id != -1)
                            {
                                // An empty label becomes "Leg(id)_hpfFreq_lpfFreq", for example
                                // "Leg(2)_80_1200". Otherwise the existing label is prefixed, as
                                // in "Leg(2)_Low".
                                leg.Label = leg.Label == string.Empty ? string.Format("Leg({0})_{1}_{2}", leg.Id, leg.XoverFilter.Hpf.Freq, leg.XoverFilter.Lpf.Freq) : string.Format("Leg({0})_{1}", leg.Id, leg.Label);
                            }
                        }
                        return outGreybox;
                    }
                }
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Fills the amplifier with the greybox settings.
        /// </summary>
        /// <param name="greyBox">The grey box.</param>
        /// <param name="legs">The legs, one for each channel.</param>
        /// <param name="amplifier">The amplifier.</param>
        public static void FillAmplifierWithGreyBox(GreyBox greyBox, Leg[] legs, KDSPAmplifier amplifier)
        {
            // If module 0's channel count differs from the number of legs, the method returns
            // without changing anything and without reporting it.
            if (amplifier.Modules[0].Channels.Length == legs.Length)
            {
                var legIndex = 0;
                foreach (var leg in legs)
                {
                    // A leg with Id −1 leaves its channel untouched, but legIndex still advances,
                    // so leg i always maps to channel i.
                    if (leg.Id > -1)
                    {
                        ((KDSPChannel)amplifier.Modules[0].Channels[legIndex]).ChannelLockCode.Lock(SystemConfiguration.Constants.CASL.CASL);
                        var outputEQ = ((KDSPChannel)amplifier.Modules[0].Channels[legIndex]).OutputEqualizer;
                        var layers = ((KDSPChannel)amplifier.Modules[0].Channels[legIndex]).InputEqualizer.Layers;

                        // The leg delay is divided by 1000 before it is stored.
                        outputEQ.Delay.EditableState = leg.Delay / 1000; //ms
                        ((DalroVio.Entities.Components.Base.LockableRemoteableComponent<UInt16, Double>)outputEQ.Delay).EditableLocking = EQUALIZER_VISIBILITY;

                        outputEQ.Gain.EditableState = leg.Fader;//dB
                        ((DalroVio.Entities.Components.Base.LockableRemoteableComponent<UInt16, Double>)outputEQ.Gain).EditableLocking = EQUALIZER_VISIBILITY;

                        outputEQ.PhaseReverse.EditableState = leg.Polarity;
                        outputEQ.PhaseReverse.EditableLocking = EQUALIZER_VISIBILITY;

                        //section Output Equalizer FIR
                        //OUTPUT CUSTOM FIR FILTER ----------------------------
                        var customFir = outputEQ.Layer.CustomFIR;
                        Fir2CustomFir(leg.Fir, customFir);

                        //section Output Equalizer Crossovers
                        //OUTPUT xOVER FILTERS --------------------------------
                        GenericFilter2CrossoverFilters(greyBox.BoundedFilter.Filter, leg.XoverFilter, outputEQ.Layer.Filters);
                        //section Input Equalizer
                        //INPUT EQ FILTERS --------------------------------
                        GenericFilter2InputFilters(greyBox.BoundedFilter.Filter, (KDSPInputEqualizerEditableLayer)layers[0]);

                        //section Output Equalizer Ten Bands Maths
                        //OUTPUT PARAMETRIC FILTERS ---------------------
                        EqTenBand2ParametricFilters(leg.TenBandsEq, outputEQ.Layer.Filters);


                        //section Compressor Limiter
                        //RMS LIMITER ---------------------
                        var powerLimiter = ((KDSPChannel)amplifier.Modules[0].Channels[legIndex]).PowerLimiter;

                        CompressorLimiter2PowerLimiter(leg.CompressorLimiter, powerLimiter);

                        //section clip limiter
                        //CLIPPING LIMITER ----------------
                        var cLimiter = ((KDSPChannel)amplifier.Modules[0].Channels[legIndex]).PeakLimiter;

                        NumericalChangeableStateDetails maxOutputVLimits;
                        // The lookup is repeated for every mapped leg. If the reference model
                        // lacks the max output voltage descriptor, the loop aborts with an
                        // exception, leaving earlier channels already filled.
                        if (!m_ReferenceModel.TryGetStateDetails<NumericalChangeableStateDetails>(DalroVio.Audio.Models.Components.Descriptors.MaxOutputVoltageStateDescriptor.Instance, out maxOutputVLimits))
                        {
                            throw new InvalidOperationException("State detail not found in model");
                        }

                        CompressorLimiter2PeakLimiter(leg.CompressorLimiter, cLimiter, maxOutputVLimits.Maximum);

                        //ON channel enable clip limiter
                        ((KDSPChannel)amplifier.Modules[0].Channels[legIndex]).ClipLimiterEnable.EditableState = true;
                    }
                    legIndex++;
                }
            }
        }

        /// <summary>
        /// Copies the FIR coefficients into the custom FIR filter.
        /// </summary>
        /// <param name="fir">The fir.</param>
        /// <param name="customFir">The custom fir.</param>
        private static void Fir2CustomFir(FIR fir, CustomFIRFilter customFir)
        {
            customFir.Enable.EditableState = fir.Enable;

            // Points is the target tap count. Coefs may be shorter, in which case the remaining
            // taps come from ExpandedCoefs.
            int actualFilterPoints = (int)fir.Points;
            bool isExpanded = false;
            if (fir.Points > fir.Coefs.Length)
            {
                actualFilterPoints = fir.Coefs.Length;
                isExpanded = true;
            }

            // The output always has exactly Points taps, even when Coefs is longer, in which case
            // only its first Points values are used.
            double[] coefs = new double[(int)fir.Points];

            float[] smallValues = fir.Coefs;
            // Copies the first actualFilterPoints converted values into the start of coefs.
            Array.ConvertAll<float, double>(smallValues, (f) => { return f; }).CopyTo(0, coefs, 0, actualFilterPoints);

            if (isExpanded)
            {
                float[] expandedvalues = fir.ExpandedCoefs;
                // Continues filling from ExpandedCoefs[0]. For example, with Points 600 and 512
                // Coefs, taps 512–599 come from ExpandedCoefs[0..87].
                Array.ConvertAll<float, double>(expandedvalues, (f) => { return f; }).CopyTo(0, coefs, actualFilterPoints, (int)fir.Points - actualFilterPoints);
            }
            customFir.Taps.EditableState = coefs;

            // The sample rate is always set to 48 kHz, whatever the file contains.
            customFir.SampleRate.EditableState = DalroVio.Audio.Common.Filters.Enums.SamplingRate.RATE_48kHz;
            customFir.Locking.EditableState = FILTER_VISIBILITY;
        }

        /// <summary>
        /// Adds the bounded high pass and low pass filters to the input equalizer layer.
        /// </summary>
        /// <param name="boundedFilter">The bounded filter.</param>
        /// <param name="layer">The layer.</param>
        private static void GenericFilter2InputFilters(GenericFilter boundedFilter, KDSPInputEqualizerEditableLayer layer)
        {
            // If the layer cannot take two more filters, no shelves are added at all. Otherwise a
            // high pass and then a low pass shelf are appended, both left disabled.
            if (layer.CanAddFilters(2))
            {
                //INPUT EQ HP FILTER
                DualRaisedCosineShelfFilter hpf = layer.Add(DualRaisedCosineShelfType.HighPass);
                hpf.Enable.EditableState = false;
                hpf.FrequencyA.EditableState = boundedFilter.Hpf.Freq;
                hpf.SlopeA.EditableState = boundedFilter.Hpf.Slope;
                hpf.GainA.EditableState = Constants.INPUTEQ_HP_ATTENUATION;

                //INPUT EQ LP FILTER
                DualRaisedCosineShelfFilter lpf = layer.Add(DualRaisedCosineShelfType.LowPass);
                lpf.Enable.EditableState = false;
                lpf.FrequencyA.EditableState = boundedFilter.Lpf.Freq;
                lpf.SlopeA.EditableState = boundedFilter.Lpf.Slope;
                lpf.GainA.EditableState = Constants.INPUTEQ_LP_ATTENUATION;
            }
        }

        private static void GenericFilter2CrossoverFilters(GenericFilter boundedFilter, GenericFilter xOverFilter, IEnumerable<DalroVio.Audio.Common.Equalizers.Interfaces.IFilter> parametricFilters)
        {
            // The first CrossoverFilter in the list becomes the high pass and the last becomes the
            // low pass. With only one crossover, both writes hit the same filter and the low pass
            // settings win. With none, First throws.
            CrossoverFilter hpAssignedFilter = (CrossoverFilter)parametricFilters.First(
                (filter) => filter is CrossoverFilter);
            GenericFilter2CrossoverFilter(boundedFilter, xOverFilter, hpAssignedFilter, true);

            CrossoverFilter lpAssignedFilter = (CrossoverFilter)parametricFilters.Last(
                (filter) => filter is CrossoverFilter);
            GenericFilter2CrossoverFilter(boundedFilter, xOverFilter, lpAssignedFilter, false);

        }

        private static void GenericFilter2CrossoverFilter(GenericFilter bounded, GenericFilter xOver, CrossoverFilter xOverFilter, bool isHighPass)
        {
            BoundaryAllowable filterParameters = isHighPass ? xOver.Hpf : xOver.Lpf;
            // A side counts as enabled only when both the group Enable and that side's own Enable
            // are set.
            bool xOverFilterEnabled = xOver.Enable && filterParameters.Enable;

            BoundaryAllowable filterBoundedParameters = isHighPass ? bounded.Hpf : bounded.Lpf;
            bool boundedFilterEnabled = bounded.Enable && filterBoundedParameters.Enable;

            // When both the leg and the bounded limit are enabled, the more restrictive one wins.
            // High pass takes the higher frequency, for example leg 80 Hz against bound 100 Hz
            // gives 100 Hz. Low pass takes the lower frequency.
            if (xOverFilterEnabled && boundedFilterEnabled)
            {
                if (isHighPass)
                {
                    filterParameters = filterParameters.Freq > filterBoundedParameters.Freq ? filterParameters : filterBoundedParameters;
                }
                else
                {
                    filterParameters = filterParameters.Freq < filterBoundedParameters.Freq ? filterParameters : filterBoundedParameters;
                }
            }
            else if (boundedFilterEnabled)
            {
                filterParameters = filterBoundedParameters;
            }

            // The enable state comes from the chosen parameter set's own Enable flag, not from the
            // group flags.
            xOverFilter.Enable.EditableState = filterParameters.Enable;
            // An unmatched filter type leaves the existing alignment unchanged.
            switch (filterParameters.Type)
            {
                case XoverFilterType.Butterworth:
                    xOverFilter.Alignment.EditableState = CrossoverFilterAlignment.Butterworth;
                    break;
                case XoverFilterType.LinkwitzRiley:
                    xOverFilter.Alignment.EditableState = CrossoverFilterAlignment.LinkwitzRiley;
                    break;
                case XoverFilterType.Bessel:
                    xOverFilter.Alignment.EditableState = CrossoverFilterAlignment.Bessel;
                    break;
            }

            xOverFilter.Frequency.EditableState = filterParameters.Freq; //PELLARA HZ
            xOverFilter.Slope.EditableState = filterParameters.Slope; //PELLARA dB/oct
            xOverFilter.Locking.EditableState = FILTER_VISIBILITY;
        }

        private static void EqTenBand2ParametricFilters(EqTenBand eqTenBand, SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Interfaces.IFilter> parametricFilters)
        {
            var firstEqBandFilter = (ParametricFilter)parametricFilters.First(
                    (filter) => filter is ParametricFilter);
            // Bands are written by position from the first parametric filter onward, so the
            // parametric filters must be contiguous. A non-parametric filter inside that run makes
            // the cast throw.
            int filterIndex = parametricFilters.IndexOf(firstEqBandFilter);

            int numEqBandFilters = parametricFilters.Count(
                    (filter) => filter is ParametricFilter);
            for (int bandIdx = 0; bandIdx < numEqBandFilters; bandIdx++) //EQTenBand can have a different number of elements than the parametric filters
            {
                var equalizerFilter = (ParametricFilter)parametricFilters[filterIndex];
                // Parametric filters beyond the available bands are disabled and locked. Bands
                // beyond the number of parametric filters are ignored.
                if (bandIdx < eqTenBand.TenBands.Length)
                {
                    EqBand2ParametricFilter(eqTenBand.TenBands[bandIdx], equalizerFilter, eqTenBand.Enable);
                }
                else
                {
                    equalizerFilter.Enable.EditableState = false;
                    equalizerFilter.Locking.EditableState = FILTER_VISIBILITY;
                }
                filterIndex++;
            }
        }

        private static void EqBand2ParametricFilter(EqBand eqBand, ParametricFilter parametricFilter, bool eqTenBandEnable)
        {
            double linearGain = Math.Pow(10.0, (eqBand.Gain / 20.0));

            // A band is active only if both the band and the whole ten-band EQ are enabled.
            parametricFilter.Enable.EditableState = eqBand.Enable && eqTenBandEnable;
            parametricFilter.Locking.EditableState = FILTER_VISIBILITY;

            // Q is derived through the piecewise gain correction in GetQFromPellaraQ.
            parametricFilter.Q.EditableState = (GetQFromPellaraQ(linearGain, eqBand.Q));
            parametricFilter.Gain.EditableState = eqBand.Gain;
            parametricFilter.Frequency.EditableState = eqBand.Freq;
            // Slope is reset to its default here. Only the shelf cases below override it.
            parametricFilter.Slope.EditableState = parametricFilter.Slope.StateDetails.Default;

            switch (eqBand.Type)
            {
                case EqBandFilterType.HighPass:
                    parametricFilter.Type.EditableState = ParametricFilterType.HighPass;
                    break;
                case EqBandFilterType.LowPass:
                    parametricFilter.Type.EditableState = ParametricFilterType.LowPass;
                    break;
                case EqBandFilterType.Bell:
                    parametricFilter.Type.EditableState = ParametricFilterType.Peaking;
                    break;
                case EqBandFilterType.HighShelf6dB:
                    parametricFilter.Type.EditableState = ParametricFilterType.HighShelfAlternative;
                    parametricFilter.Slope.EditableState = 6.0;
                    // The shelf corner is moved by √g. At +6 dB (g ≈ 1.995, √g ≈ 1.413), a 1000 Hz
                    // high shelf becomes about 708 Hz.
                    parametricFilter.Frequency.EditableState = (eqBand.Freq / System.Math.Sqrt(linearGain));
                    break;
                case EqBandFilterType.LowShelf6dB:
                    parametricFilter.Type.EditableState = ParametricFilterType.LowShelfAlternative;
                    parametricFilter.Slope.EditableState = 6.0;
                    // With the same +6 dB, a 1000 Hz low shelf becomes about 1413 Hz.
                    parametricFilter.Frequency.EditableState = (eqBand.Freq * System.Math.Sqrt(linearGain));
                    break;
                case EqBandFilterType.HighShelf12dB:
                    parametricFilter.Type.EditableState = ParametricFilterType.HighShelfAlternative;
                    // The slope is switched by comparing the gain magnitude against the
                    // SHELV_SLOPE_TH constant.
                    parametricFilter.Slope.EditableState = System.Math.Abs(eqBand.Gain) <= Constants.SHELV_SLOPE_TH ? Constants.SHELV_SLOPE_TH_DOWN : Constants.SHELV_SLOPE_TH_UP;
                    // 12 dB shelves scale by g^0.25. At +6 dB that is about 1.189, so 1000 Hz
                    // becomes about 841 Hz for the high shelf.
                    parametricFilter.Frequency.EditableState = (eqBand.Freq / System.Math.Pow(linearGain, 0.25));
                    break;
                case EqBandFilterType.LowShelf12dB:
                    parametricFilter.Type.EditableState = ParametricFilterType.LowShelfAlternative;
                    parametricFilter.Slope.EditableState = System.Math.Abs(eqBand.Gain) <= Constants.SHELV_SLOPE_TH ? Constants.SHELV_SLOPE_TH_DOWN : Constants.SHELV_SLOPE_TH_UP;
                    // For the low shelf the same factor multiplies instead, so 1000 Hz becomes
                    // about 1189 Hz.
                    parametricFilter.Frequency.EditableState = (eqBand.Freq * System.Math.Pow(linearGain, 0.25));
                    break;
            }

        }

        private static void CompressorLimiter2PowerLimiter(ComprExc compressorLimiter, PowerLimiter powerLimiter)
        {
            powerLimiter.Mode.EditableState = PowerLimiterMode.RMS;
            // The RMS limiter is configured but always left disabled.
            powerLimiter.Enable.EditableState = false;
            powerLimiter.Locking.EditableState = LIMITER_VISIBILITY;
            powerLimiter.AttackTime.EditableState = ms2s(compressorLimiter.AttackTime) * Constants.POWERLIMITER_ATTACKTIME_FACTOR; // PELLARA Val + thr correction
            // Decay is computed from the attack value just written, so the attack must be set
            // first.
            powerLimiter.DecayTime.EditableState = powerLimiter.AttackTime.EditableState * Constants.POWERLIMITER_DECAYTIME_FACTOR;

            // The threshold sums the PELLARA threshold, default amp gain and clip margin in dBu,
            // then converts to watts. A 20 dBu total gives about 7.5.
            powerLimiter.Threshold.EditableState = dBu2Watt(
                compressorLimiter.Threshold + compressorLimiter.DefAmpGain + compressorLimiter.ClipMargin
                ); // PELLARA dBU Val
        }

        private static double PeakLimiterThreshold(ComprExc compressorLimiter, double ampMaxV)
        {
            // peakLimit is the amplifier's maximum voltage taken as peak and converted to dBu of
            // its RMS value. For 155 V, 155 / √2 ≈ 109.6 V gives about 43.0 dBu.
            float peakLimit = (float)dB2dBu(ampMaxV / Math.Sqrt(2));

            float pellaraThr;
            // The effective threshold in dBu is the smaller of RefThreshold + RefAmpGain and
            // peakLimit + ClipMargin.
            if (compressorLimiter.RefThreshold + compressorLimiter.RefAmpGain < peakLimit + compressorLimiter.ClipMargin) //ClipMargin is defined as positive
            {
                pellaraThr = (
                    compressorLimiter.RefThreshold +
                    compressorLimiter.RefAmpGain - compressorLimiter.DefAmpGain);
            }
            else
            {
                pellaraThr = (
                    peakLimit + compressorLimiter.ClipMargin - compressorLimiter.DefAmpGain);
            }

            // DefAmpGain is subtracted in both branches and added back here, so it cancels. For
            // example, a reference total of 30 dBu, below 43 + margin, gives 0.775 × 31.62 ≈ 24.5
            // V.
            return dBu2RMSVolt(pellaraThr + compressorLimiter.DefAmpGain);
        }

        private static void CompressorLimiter2PeakLimiter(ComprExc compressorLimiter, PeakLimiter peakLimiter, double ampMaxV)
        {
            peakLimiter.Enable.EditableState = compressorLimiter.Enable; // PELLARA enable
            peakLimiter.Locking.EditableState = LIMITER_VISIBILITY;
            // Attack and release go through ms2s, so neither can be set below 1 ms.
            peakLimiter.AttackTime.EditableState = ms2s(compressorLimiter.AttackTime); //PELLARA Val
            peakLimiter.DecayTime.EditableState = ms2s(compressorLimiter.ReleaseTime); //PELLARA Val

            peakLimiter.Threshold.EditableState = PeakLimiterThreshold(compressorLimiter, ampMaxV);
        }

        private static void GenericFilter2ParametricFilters(GenericFilter genericFilter, SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Interfaces.IFilter> parametricFilters)
        {
            GenericFilter2ParametricFilters(genericFilter, ParametricFilterType.HighPass, parametricFilters);
            GenericFilter2ParametricFilters(genericFilter, ParametricFilterType.LowPass, parametricFilters);
        }

        /// <summary>
        /// Builds a bounded high pass or low pass as up to BOUNDED_PARAMETRIC_FILTERS cascaded
        /// parametric sections. High pass uses the slots starting at the first parametric filter,
        /// and low pass uses the three slots ending at the last one.
        /// </summary>
        private static void GenericFilter2ParametricFilters(GenericFilter genericFilter, ParametricFilterType type, SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Interfaces.IFilter> parametricFilters)
        {
            BoundaryAllowable boundaryAllow = type == ParametricFilterType.HighPass ? genericFilter.Hpf : genericFilter.Lpf;

            DalroVio.Audio.Common.Equalizers.Interfaces.IFilter boundaryFilter = type == ParametricFilterType.HighPass
                ? parametricFilters.First((filter) => filter is ParametricFilter)
                : parametricFilters.Last((filter) => filter is ParametricFilter);

            int firstFilterIndex = type == ParametricFilterType.HighPass
                ? parametricFilters.IndexOf(boundaryFilter)
                : parametricFilters.IndexOf(boundaryFilter) - BOUNDED_PARAMETRIC_FILTERS + 1;

            // Each section gives at most 12 dB/oct. A 24 dB/oct slope needs 2 sections, while 48
            // dB/oct gives (int)4 > 3, so the count is capped at 3.
            int filtersNeeded = (int)(boundaryAllow.Slope / BOUNDED_MAX_SLOPE) <= BOUNDED_PARAMETRIC_FILTERS
                ? (int)Math.Ceiling(boundaryAllow.Slope / BOUNDED_MAX_SLOPE)
                : BOUNDED_PARAMETRIC_FILTERS;

            int filterOffset = 0;
            for (; filterOffset < filtersNeeded; filterOffset++)
            {
                var parametricFilter = (ParametricFilter)parametricFilters[firstFilterIndex + filterOffset];
                // Enable is set here first, because BoundaryAllowable2ParametricFilters then ANDs
                // it with the side's own Enable flag.
                parametricFilter.Enable.EditableState = genericFilter.Enable;
                BoundaryAllowable2ParametricFilters(boundaryAllow, type, parametricFilter, filtersNeeded, filterOffset);
            }

            // Unused slots of the reserved three are disabled and locked, so leftover sections
            // from an earlier setting do not stay active.
            for (; filterOffset < BOUNDED_PARAMETRIC_FILTERS; filterOffset++)
            {
                var parametricFilter = (ParametricFilter)parametricFilters[firstFilterIndex + filterOffset];
                parametricFilter.Enable.EditableState = false;
                parametricFilter.Locking.EditableState = FILTER_VISIBILITY;
            }
        }

        private static void BoundaryAllowable2ParametricFilters(BoundaryAllowable boundaryAllow, ParametricFilterType type, ParametricFilter parametricFilter, int filtersNeeded, int filterOffset)
        {
            // Every section is fixed at 12 dB/oct, and the overall slope comes from the number of
            // sections.
            parametricFilter.Type.EditableState = type;
            parametricFilter.Enable.EditableState &= boundaryAllow.Enable;
            parametricFilter.Locking.EditableState = FILTER_VISIBILITY;
            parametricFilter.Slope.EditableState = BOUNDED_MAX_SLOPE;

            float[] qValues = null;
            float[] frequencyFactors = null;
            switch (boundaryAllow.Type)
            {
                case XoverFilterType.Butterworth:
                    qValues = Q_Butter;
                    break;
                case XoverFilterType.LinkwitzRiley:
                    qValues = Q_LR;
                    break;
                case XoverFilterType.Bessel:
                    qValues = Q_Bessel;
                    frequencyFactors = Fc_Bessel;
                    break;
            }

            // Selects the row for the section count. One section uses 0, two use 1–2, and three
            // use 3–5, plus the section's offset. For example, two sections at offset 1 give 2.
            int coefficientIndex = (filtersNeeded > 1 ? 2 * filtersNeeded - 3 : 0) + filterOffset;
            // An unmatched filter type leaves the Q unchanged.
            if (qValues != null)
            {
                parametricFilter.Q.EditableState = qValues[coefficientIndex];
            }

            parametricFilter.Frequency.EditableState = boundaryAllow.Freq;
            // Only Bessel scales the frequency. For two sections at offset 0 (index 1, factor
            // 1.419), 100 Hz becomes about 70.5 Hz for high pass and about 141.9 Hz for low pass.
            if (frequencyFactors != null)
            {
                parametricFilter.Frequency.EditableState = type == ParametricFilterType.HighPass
                    ? boundaryAllow.Freq / frequencyFactors[coefficientIndex]
                    : boundaryAllow.Freq * frequencyFactors[coefficientIndex];
            }
        }
    }
}
