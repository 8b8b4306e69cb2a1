using System;

namespace DalroVio.Audio.GreyBoxes.XSeriesManager
{
    /// <summary>
    /// Turns a grey-box leg and the preset calculator inputs (amplifier gain, power, load,
    /// listener distance, high-pass limits) into the X-Series processing values: input gain,
    /// distance compensation filters and the peak and RMS limiters.
    /// Levels are in dBu (0 dBu = 0.775 V RMS), times in seconds.
    /// </summary>
    public class XSeriesConverter
    {
        /// <summary>
        /// Peak output voltage the grey-box presets are tuned on: 1600 W into 4 ohm.
        /// </summary>
        public const int REFERENCE_AMP_MAX_VOLT = 113;

        /// <summary>
        /// Below this distance (m) the near-field high-frequency excess is cut with a low-pass.
        /// </summary>
        public const int NEAR_FIELD_DISTANCE = 10;

        /// <summary>
        /// Above this distance (m) the air absorption is made up with a peaking boost.
        /// </summary>
        public const int FAR_FIELD_DISTANCE = 20;

        /// <summary>
        /// Air absorption at the peaking frequency, in dB a metre, and the most the boost may give.
        /// </summary>
        private const double AIR_ABSORPTION_DB_PER_METRE = 0.1;
        private const double MAX_PEAKING_GAIN = 6;
        private const double PEAKING_FREQUENCY = 8000;
        private const double PEAKING_Q = 0.7;
        private const double LOW_PASS_FREQUENCY = 10000;
        private const double LOW_PASS_Q = 0.707;

        /// <summary>
        /// The RMS limiter is this many times slower than the peak limiter to attack, and releases
        /// this many times slower than it attacks.
        /// </summary>
        private const double RMS_ATTACK_FACTOR = 100;
        private const double RMS_RELEASE_FACTOR = 16;

        private readonly float m_AmpGain;
        private readonly int m_ListenerDistance;
        private float m_AttackTime;
        private float m_ReleaseTime;
        private float m_Threshold;
        private float m_ClipMargin;

        public int AmpMaxVolt { get; private set; }

        public int MinimumHPFilterFreq { get; }

        public int HPFilterFreq { get; }

        public XSeriesConverter(float ampGain, int listenerDistance, int power, int impedence, int minimumHPFilterFreq, int hpFilterFreq)
        {
            m_AmpGain = ampGain;
            m_ListenerDistance = listenerDistance;
            AmpMaxVolt = CalculateAmpMaxVolt(power, impedence);
            MinimumHPFilterFreq = minimumHPFilterFreq;
            HPFilterFreq = hpFilterFreq;
        }

        public void SetAmpMaxVolt(int value)
        {
            AmpMaxVolt = value;
        }

        /// <summary>
        /// Takes the leg's compressor/limiter values (times in ms, levels in dBu) the limiter
        /// values below are computed from.
        /// </summary>
        public void SetGreyBoxValues(float attackTime, float releaseTime, float threshold, float clipMargin)
        {
            m_AttackTime = attackTime;
            m_ReleaseTime = releaseTime;
            m_Threshold = threshold;
            m_ClipMargin = clipMargin;
        }

        #region Static calculator values

        /// <summary>
        /// Peak output voltage of <paramref name="power"/> W into <paramref name="impedance"/> ohm,
        /// sqrt(2 * P * R), rounded: 1600 W into 4 ohm gives 113 V.
        /// </summary>
        public static int CalculateAmpMaxVolt(int power, int impedance)
        {
            if (power <= 0 || impedance <= 0)
            {
                return 0;
            }

            return (int)Math.Round(Math.Sqrt(2.0 * power * impedance));
        }

        /// <summary>
        /// Input gain (dB, one decimal) that keeps the preset's headroom on an amplifier of
        /// <paramref name="ampMaxVolt"/> peak volts: 0 on the reference amplifier, negative on a
        /// smaller one.
        /// </summary>
        public static double GetAdvanceEqGain(int ampMaxVolt)
        {
            if (ampMaxVolt <= 0)
            {
                return 0;
            }

            return Math.Round(20 * Math.Log10((double)ampMaxVolt / REFERENCE_AMP_MAX_VOLT), 1);
        }

        /// <summary>
        /// The near-field low-pass applies closer than <see cref="NEAR_FIELD_DISTANCE"/>.
        /// </summary>
        public static bool LowPassIsEnable(int listenerDistance)
        {
            return listenerDistance > 0 && listenerDistance < NEAR_FIELD_DISTANCE;
        }

        /// <summary>
        /// The air-absorption boost applies farther than <see cref="FAR_FIELD_DISTANCE"/>.
        /// </summary>
        public static bool PeakingEnable(int listenerDistance)
        {
            return listenerDistance > FAR_FIELD_DISTANCE;
        }

        #endregion

        #region Values for the leg

        public double AdvEqGain() => GetAdvanceEqGain(AmpMaxVolt);

        public double PeakingFrequency() => PEAKING_FREQUENCY;

        public double PeakingQ() => PEAKING_Q;

        /// <summary>
        /// The absorption of the distance beyond <see cref="FAR_FIELD_DISTANCE"/>, at most
        /// <see cref="MAX_PEAKING_GAIN"/> dB; 0 when the boost does not apply.
        /// </summary>
        public double PeakingGain()
        {
            if (!PeakingEnable())
            {
                return 0;
            }

            return Math.Min(MAX_PEAKING_GAIN, (m_ListenerDistance - FAR_FIELD_DISTANCE) * AIR_ABSORPTION_DB_PER_METRE);
        }

        public bool PeakingEnable() => PeakingEnable(m_ListenerDistance);

        public double LowPassFrequency() => LOW_PASS_FREQUENCY;

        public double LowPassQ() => LOW_PASS_Q;

        public bool LowPassEnable() => LowPassIsEnable(m_ListenerDistance);

        public double PeakLimiterAttack() => Ms2S(m_AttackTime);

        public double PeakLimiterRelease() => Ms2S(m_ReleaseTime);

        /// <summary>
        /// RMS volts of the lower of the leg threshold at the amplifier output (threshold plus
        /// amplifier gain) and the amplifier ceiling plus the clip margin.
        /// </summary>
        public double PeakLimiterTreshold()
        {
            double ceiling = DB2DBu(AmpMaxVolt / Math.Sqrt(2)) + m_ClipMargin;
            double level = Math.Min(m_Threshold + m_AmpGain, ceiling);
            return DBu2RmsVolt(level);
        }

        public double VrmsAttack() => Ms2S(m_AttackTime) * RMS_ATTACK_FACTOR;

        public double VrmsRelease() => VrmsAttack() * RMS_RELEASE_FACTOR;

        /// <summary>
        /// RMS volts of the leg threshold plus amplifier gain and clip margin, never above the
        /// amplifier's RMS ceiling.
        /// </summary>
        public double VrmsPeakLimiterTreshold()
        {
            double threshold = DBu2RmsVolt(m_Threshold + m_AmpGain + m_ClipMargin);
            return Math.Min(threshold, AmpMaxVolt / Math.Sqrt(2));
        }

        #endregion

        /// <summary>
        /// RMS volts to dBu, one decimal: 70.71 V gives 39.2 dBu.
        /// </summary>
        private static double DB2DBu(double rmsVolt) => Math.Round(20 * Math.Log10(rmsVolt / 0.775), 1);

        private static double DBu2RmsVolt(double dBu) => 0.775 * Math.Pow(10, dBu / 20);

        /// <summary>
        /// Milliseconds to seconds, never below 1 ms.
        /// </summary>
        private static double Ms2S(double milliseconds, double minimum = 0.001) => Math.Max(milliseconds / 1000, minimum);
    }
}
