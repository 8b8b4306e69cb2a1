/*
 * Supports custom FIR filters defined by a tap list at 48 or 96 kHz. It maps between SamplingRate
 * values and their frequencies, evaluates the response of a tap list at one frequency in decibels
 * and degrees, and turns taps into time-indexed points for plotting. TapsValueCoercer replaces a
 * null tap list, or one longer than its default, with that default.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Mathematics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Windows;

namespace DalroVio.Audio.Common.Filters
{
    public static class CustomFIR
    {
        public const Int32 MAXIMUM_ALLOWED_LONG_TAPS = 2048;
        public const Int32 MAXIMUM_ALLOWED_TAPS = 384;
        public const Int32 LEGACY_MAXIMUM_ALLOWED_TAPS = 256;

        /// <summary>
        /// Both branches return the reciprocal of the sampling frequency, for example 1/48000 s at
        /// 48 kHz.
        /// </summary>
        public static Double GetSamplingInterval(SamplingRate sampleRate)
            => sampleRate == SamplingRate.At48kHz
                ? 1 / GetSamplingFrequency(sampleRate)
                : 1 / GetSamplingFrequency(sampleRate);

        /// <summary>
        /// Any value other than At48kHz is treated as 96 kHz.
        /// </summary>
        public static Double GetSamplingFrequency(SamplingRate sampleRate) => sampleRate == SamplingRate.At48kHz ? 48000 : 96000;

        /// <summary>
        /// Matches exact equality only, so 48000.5 fails; on failure the out value is At96kHz and
        /// the result is false.
        /// </summary>
        public static Boolean TryGetSampleRate(Double samplingFrequency, out SamplingRate sampleRate)
        {
            if (samplingFrequency == 48000)
            {
                sampleRate = SamplingRate.At48kHz;
                return true;
            }

            if (samplingFrequency == 96000)
            {
                sampleRate = SamplingRate.At96kHz;
                return true;
            }

            sampleRate = SamplingRate.At96kHz;
            return false;
        }

        public static void ComputeFrequencyReponseSample(IEnumerable<Double> taps, Double frequency, Double sampleFrequency, out Double magnitude, out Double phase)
        {
            Complex sample = Fourier.ComputeSample(taps, sampleFrequency, frequency);

            // The magnitude is floored at 0.0001 before the decibel conversion.
            magnitude = Common.ConvertToDecibels(sample.Magnitude.ClampMin(0.0001));
            phase = Common.ConvertToDegreesAndWrap(sample.Phase);
        }

        /// <summary>
        /// Lazy iterator: each enumeration walks the taps again. Tap n is placed at time n times
        /// the interval, so at 48 kHz the third tap sits at 2/48000 s.
        /// </summary>
        public static IEnumerable<Point> ComputeTapSamples(SamplingRate sampleRate, IEnumerable<Double> taps)
        {
            var index = 0;
            var interval = GetSamplingInterval(sampleRate);

            foreach (var tap in taps)
                yield return new Point(index++ * interval, tap);
        }

        public class TapsValueCoercer : ValueCoercer<IEnumerable<Double>>
        {
            private readonly IEnumerable<Double> m_Default;

            public TapsValueCoercer(IEnumerable<Double> defaultValue)
            {
                this.m_Default = defaultValue;
            }

            /// <summary>
            /// The default's length is the largest allowed tap count; Count() enumerates both
            /// sequences on every call.
            /// </summary>
            public override IEnumerable<Double> Coerce(IEnumerable<Double> value, Object parameter)
            {
                if (value == default(IEnumerable<Double>))
                    return this.m_Default;

                if (value.Count() > this.m_Default.Count())
                    return this.m_Default;

                return value;
            }
        }
    }
}
