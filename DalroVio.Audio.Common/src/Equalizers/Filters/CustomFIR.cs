/*
 * Helpers for user-supplied FIR taps. They include a coercer that caps a tap list at the length of
 * a default list, and mappings between the SamplingRate enum and 48 or 96 kHz. They also evaluate
 * the taps' frequency response at one frequency as decibels and wrapped degrees.
 */
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Mathematics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public static class CustomFIR
    {
        public const int MAXIMUM_ALLOWED_TAPS = 384;

        public class TapsValueCoercer : ValueCoercer<IEnumerable<double>>
        {
            private readonly IEnumerable<double> m_Default;

            public TapsValueCoercer(IEnumerable<double> defaultValue)
            {
                m_Default = defaultValue;
            }

            /// <summary>
            /// Null or longer than the default returns the default list itself, while shorter lists
            /// pass through unchanged. Both sequences are enumerated by Count on every call.
            /// </summary>
            public override IEnumerable<double> Coerce(IEnumerable<double> value, object parameter)
            {
                if (value == null)
                    return m_Default;
                if (value.Count() > m_Default.Count())
                    return m_Default;
                return value;
            }
        }

        public static double GetSamplingInterval(SamplingRate sampleRate)
        {
            switch (sampleRate)
            {
                case SamplingRate.At48kHz: return 1.0 / 48000;
                // Every rate other than At48kHz maps to 96 kHz, here and in GetSamplingFrequency.
                default: return 1.0 / 96000;
            }
        }

        public static double GetSamplingFrequency(SamplingRate sampleRate)
        {
            switch (sampleRate)
            {
                case SamplingRate.At48kHz: return 48000;
                default: return 96000;
            }
        }

        public static bool TryGetSampleRate(double samplingFrequency, out SamplingRate sampleRate)
        {
            // Only exactly 48000 or 96000 match; any other value returns false with At96kHz.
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

        public static void ComputeFrequencyReponseSample(IEnumerable<double> taps, double frequency, double sampleFrequency, out double magnitude, out double phase)
        {
            var spectrum = Fourier.ComputeSample(taps, sampleFrequency, frequency);
            // Clamping at 0.0001 floors the result at -80 dB instead of negative infinity when the
            // magnitude is zero.
            magnitude = Common.ConvertToDecibels(spectrum.Magnitude.ClampMin(0.0001));
            phase = Common.ConvertToDegreesAndWrap(spectrum.Phase);
        }
    }
}
