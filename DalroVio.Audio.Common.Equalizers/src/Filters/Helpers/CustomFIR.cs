using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Generic;
using DalroVio.Entities.Components;
using System.Numerics;
using DalroVio.Graphics;
using DalroVio.Entities;
using DalroVio.Mathematics;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Equalizers.Filters.Helpers
{
    /// <summary>
    /// Static class for <see cref="CustomFIRFilter"/> utilities
    /// </summary>
    public static class CustomFIR
    {
        /// <summary>
        /// Represents a value coercer for the <see cref="CustomFIRFilter.Taps"/>
        /// property.
        /// </summary>
        public class TapsValueCoercer : ValueCoercer<IEnumerable<double>>
        {
            #region Variables/Properties
            private readonly IEnumerable<double> m_Default;
            #endregion

            #region Constructors
            #region TapsValueCoercer(IEnumerable<double>)
            /// <summary>
            /// Initializes a new instance of <see cref="TapsValueCoercer"/>
            /// </summary>
            /// <param name="defaultValue"></param>
            public TapsValueCoercer(IEnumerable<double> defaultValue)
            {
                m_Default = defaultValue;
            }

            #endregion
            #endregion

            #region Methods
            #region Coerce(IEnumerable<double>, object)
            /// <summary>
            /// Coerces the given <paramref name="value"/>.
            /// </summary>
            /// <param name="value"></param>
            /// <param name="parameter"></param>
            /// <returns></returns>
            public override IEnumerable<double> Coerce(IEnumerable<double> value, object parameter)
            {
                // Null means no taps were given, so the default sequence is returned instead.
                if (value == null)
                    return m_Default;
                // Both sequences are enumerated to count them. A longer input is replaced by the
                // whole default and is not cut down.
                return value.Count() <= m_Default.Count() ? value : m_Default;
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// The maximum allowed count of long FIR taps.
        /// </summary>
        public const int MAXIMUM_ALLOWED_LONG_TAPS = 2048;
        /// <summary>
        /// The maximum allowed count of FIR taps.
        /// </summary>
        public const int MAXIMUM_ALLOWED_TAPS = 384;
        /// <summary>
        /// The legacy maximum allowed count of FIR taps.
        /// </summary>
        public const int LEGACY_MAXIMUM_ALLOWED_TAPS = 256;

        /// <summary>
        /// Gets the sampling interval for the given <see cref="SamplingRate"/>
        /// </summary>
        /// <param name="sampleRate"></param>
        /// <returns></returns>
        public static double GetSamplingInterval(this SamplingRate sampleRate)
        {
            // Any rate other than 48 kHz is treated as 96 kHz.
            return sampleRate == SamplingRate.KHz48 ? 1d / 48000 : 1d / 96000;
        }
        /// <summary>
        /// Gets the sampling frequency for the given <see cref="SamplingRate"/>
        /// </summary>
        /// <param name="sampleRate"></param>
        /// <returns></returns>
        public static double GetSamplingFrequency(this SamplingRate sampleRate)
        {
            // Must agree with GetSamplingInterval: any rate other than 48 kHz gives 96 kHz.
            return sampleRate == SamplingRate.KHz48 ? 48000 : 96000;
        }
        /// <summary>
        /// Gets the <see cref="SamplingRate"/> given the sampling frequency.
        /// </summary>
        /// <param name="samplingFrequency"></param>
        /// <param name="sampleRate"></param>
        /// <returns></returns>
        public static bool TryGetSampleRate(this double samplingFrequency, out SamplingRate sampleRate)
        {
            if (samplingFrequency == 48000)
            {
                sampleRate = SamplingRate.KHz48;
                return true;
            }

            if (samplingFrequency == 96000)
            {
                sampleRate = SamplingRate.KHz96;
                return true;
            }

            // On failure the output still holds 96 kHz, the same fallback the getters above use.
            sampleRate = SamplingRate.KHz96;
            return false;
        }
        /// <summary>
        /// Gets the coefficients for the passed custom FIR filter.
        /// </summary>
        /// <param name="taps"></param>
        /// <param name="sampleRate"></param>
        /// <returns></returns>
        public static IFilterCoefficients GetCoefficients(double[] taps, SamplingRate sampleRate)
        {
            return new CustomFIRCoefficients(taps, sampleRate);
        }
        /// <summary>
        /// Computes a specific sample for a Custom FIR filter response.
        /// </summary>
        /// <param name="taps">The sequence of taps.</param>
        /// <param name="frequency">The frequency of the sample.</param>
        /// <param name="sampleFrequency">The sample frequency for the sequence.</param>
        /// <param name="magnitude">The out magnitude.</param>
        /// <param name="phase">The out phase.</param>
        public static void ComputeFrequencyReponseSample(IEnumerable<double> taps, double frequency, double sampleFrequency, out double magnitude, out double phase)
        {
            Complex z = Fourier.ComputeSample(taps, sampleFrequency, frequency);
            // The magnitude is floored at 0.0001 so an exact zero gives -80 dB and not negative
            // infinity.
            magnitude = Common.ConvertToDecibels(z.Magnitude.ClampMin(0.0001));
            phase = Common.ConvertToDegreesAndWrap(z.Phase);
        }
        /// <summary>
        /// Computes a sample for a Custom FIR filter, given the sequence of taps
        /// and the <see cref="SamplingRate"/>.
        /// </summary>
        /// <param name="sampleRate"></param>
        /// <param name="taps"></param>
        /// <returns></returns>
        public static IEnumerable<Point> ComputeTapSamples(SamplingRate sampleRate, IEnumerable<double> taps)
        {
            // Each tap is placed at its time offset. For example, at 48 kHz the third tap is at
            // 2/48000 s.
            double sampleInterval = GetSamplingInterval(sampleRate);

            int i = 0;
            // The method is lazy, so taps are read only while the caller enumerates the points.
            foreach (var tap in taps)
            {
                yield return new Point(i * sampleInterval, tap);
                i++;
            }
        }
        /// <summary>
        /// Describes the set of coefficients for a custom FIR
        /// filter.
        /// </summary>
        private class CustomFIRCoefficients : IFilterCoefficients
        {
            #region Variables/Properties
            private readonly double[] m_taps;
            private readonly double m_sampleFrequency;
            #endregion

            #region Constructors
            #region CustomFIRCoefficients(double[], SamplingRate)
            public CustomFIRCoefficients(double[] taps, SamplingRate sampleRate)
            {
                // The array reference is stored without copying, so later changes to the caller's
                // array change the response.
                m_taps = taps;
                m_sampleFrequency = GetSamplingFrequency(sampleRate);
            }
            #endregion
            #endregion
            #region Methods
            #region GetOutputSamples
            public void GetOutputSamples(double frequency, out double magnitude, out double phase)
            {
                ComputeFrequencyReponseSample(m_taps, frequency, m_sampleFrequency,
                    out magnitude, out phase);
            }
            #endregion
            #endregion
        }
    }
}
