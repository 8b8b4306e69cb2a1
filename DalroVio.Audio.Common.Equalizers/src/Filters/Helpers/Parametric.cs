/*
 * Turns parametric EQ settings (filter type, frequency, gain, Q, slope) into native filter
 * coefficients and into graph points, and turns points back into settings. GetCoefficients wraps
 * the KdspDll calculation in a private IFilterCoefficients. That object reports magnitude in
 * decibels and phase in degrees at any frequency. TryGetPivotFromParams and TryGetParamsFromPivot
 * are inverse mappings between the parameters and a Point for a chosen PivotType, with X on the
 * frequency axis and Y on the gain axis. IsPivotTypeSupported tells which pivot types a filter
 * type offers. The Coerce methods and the shared coercer objects keep each parameter inside the
 * ranges declared below.
 */
using System;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Wrapper.Audio.KDSPSupport;

namespace DalroVio.Audio.Common.Equalizers.Filters.Helpers
{
    public static class Parametric
    {
        #region Fields

        /// <summary>
        /// Equal to double.MaxValue, which is a finite number, so arithmetic on it can still
        /// overflow to infinity.
        /// </summary>
        public const double INFINITE = double.MaxValue;

        /// <summary>
        /// Frequency bounds used by CoerceFrequency and InnerFrequencyCoercer; MIN_FREQUENCY's
        /// value 20 also serves as the factor in the first-order pivot formulas.
        /// </summary>
        public const double MIN_FREQUENCY = 20;
        public const double MAX_FREQUENCY = 20_000;

        /// <summary>
        /// Slope bounds; besides clamping, the shelf pivot math uses MAX_SLOPE - slope + MIN_SLOPE,
        /// which is 1.5 - slope.
        /// </summary>
        public const double MIN_SLOPE = 0.25D;
        public const double MAX_SLOPE = 1.25D;

        /// <summary>
        /// Default Q range for CoerceQ and the range of InnerQCoercer.
        /// </summary>
        public const double MIN_Q = 0.1D;
        public const double MAX_Q = 30D;

        /// <summary>
        /// Gain range for CoerceGain and InnerGainCoercer.
        /// </summary>
        public const double MIN_GAIN = -15D;
        public const double MAX_GAIN = 15D;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Each property returns the one shared instance held by Instancer, so every caller gets
        /// the same coercer object for a given parameter.
        /// </summary>
        public static DalroVio.Generic.DoubleChangeableValueCoercer FrequencyCoercer { get { return Instancer._FrequencyCoercer; } }
        public static DalroVio.Generic.DoubleChangeableValueCoercer SlopeCoercer { get { return Instancer._SlopeCoercer; } }
        public static DalroVio.Generic.DoubleChangeableValueCoercer GainCoercer { get { return Instancer._GainCoercer; } }
        public static DalroVio.Generic.DoubleChangeableValueCoercer QCoercer { get { return Instancer._QCoercer; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Same as the overload below, with FiltersDefinition.D64 as the definition.
        /// </summary>
        public static IFilterCoefficients GetCoefficients(ParametricFilterType type, double frequency, double gain, double q, double slope) =>
            GetCoefficients(FiltersDefinition.D64, type, frequency, gain, q, slope);

        /// <summary>
        /// Returns a new object on each call; the native coefficients are computed once in its
        /// constructor, so a parameter change needs a new call.
        /// </summary>
        public static IFilterCoefficients GetCoefficients(FiltersDefinition definition, ParametricFilterType type, double frequency, double gain, double q, double slope) =>
            new ParametricCoefficients(definition, type, frequency, gain, q, slope);

        /// <summary>
        /// Only the arguments the chosen case reads matter; for example, shelf Q pivots read slope
        /// and ignore q. Any type and pivot pair without a case, such as COLUMN on Lowpass or Q on
        /// the first-order types, yields default(Point) and false.
        /// </summary>
        public static bool TryGetPivotFromParams(PivotType pivotType, ParametricFilterType type, double frequency, double q, double gain, double slope, out Point pivot)
        {
            switch (type)
            {
                case ParametricFilterType.Lowpass:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                        case PivotType.SHIFTED:
                            pivot = new Point(frequency, 0);
                            return true;
                        case PivotType.Q:
                            {
                                // The Q pivot X is f/(2q)·(1+√(1+4q²)) and the REVERSE_Q X is
                                // 2qf/(1+√(1+4q²)). Their product is f² and their difference is
                                // f/q. For f=1000 and q=1, √5≈2.236, so the Q pivot is ≈1618 and
                                // the reverse pivot is ≈618. A q of 0 makes this X infinite and
                                // the reverse X zero.
                                var fourQSquared = 4 * q * q;
                                var twoQ = 2 * q;
                                var x = frequency / twoQ * (1 + Math.Sqrt(1 + fourQSquared));
                                pivot = new Point(x, 0);
                                return true;
                            }
                        case PivotType.REVERSE_Q:
                            {
                                var fourQSquared = 4 * q * q;
                                var twoQ = 2 * q;
                                var x = twoQ * frequency / (1 + Math.Sqrt(1 + fourQSquared));
                                pivot = new Point(x, 0);
                                return true;
                            }
                    }
                    break;

                case ParametricFilterType.Highpass:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                        case PivotType.SHIFTED:
                            pivot = new Point(frequency, 0);
                            return true;
                        case PivotType.Q:
                            {
                                var fourQSquared = 4 * q * q;
                                var twoQ = 2 * q;
                                var x = frequency / twoQ * (1 + Math.Sqrt(1 + fourQSquared));
                                // Same X formulas as Lowpass; only the height differs, at 3 below
                                // zero instead of at zero.
                                pivot = new Point(x, -3);
                                return true;
                            }
                        case PivotType.REVERSE_Q:
                            {
                                var fourQSquared = 4 * q * q;
                                var twoQ = 2 * q;
                                var x = twoQ * frequency / (1 + Math.Sqrt(1 + fourQSquared));
                                pivot = new Point(x, -3);
                                return true;
                            }
                    }
                    break;

                case ParametricFilterType.LowShelf6:
                case ParametricFilterType.LowShelf9:
                case ParametricFilterType.LowShelf12:
                case ParametricFilterType.LowShelf18:
                case ParametricFilterType.LowShelf24:
                case ParametricFilterType.LowShelf36:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                            // The CLEAN pivot sits at half the gain; TryGetParamsFromPivot doubles
                            // Y back, so gain 6 gives Y 3, which gives gain 6 again.
                            pivot = new Point(frequency, .5 * gain);
                            return true;
                        case PivotType.SHIFTED:
                            pivot = new Point(frequency, 0);
                            return true;
                        case PivotType.COLUMN:
                            // COLUMN carries only gain; X is fixed at 0.
                            pivot = new Point(0, .5 * gain);
                            return true;
                        case PivotType.Q:
                            // ratio = 5·(1.5 - slope) runs from 6.25 at slope 0.25 to 1.25 at
                            // slope 1.25, so the Q pivot lies above the frequency and REVERSE_Q
                            // lies below it. For slope 1 and f=100, the ratio is 2.5, the Q X is
                            // 250 and the reverse X is 40. Low shelves place Q at 0.75·gain and
                            // reverse at 0.25·gain, using MIN_SLOPE's value as the factor.
                            pivot = new Point(frequency * 5 * (MAX_SLOPE - slope + MIN_SLOPE), .75 * gain);
                            return true;
                        case PivotType.REVERSE_Q:
                            {
                                var pivotRatio = 5 * (MAX_SLOPE - slope + MIN_SLOPE);
                                pivot = new Point(frequency / pivotRatio, MIN_SLOPE * gain);
                                return true;
                            }
                    }
                    break;

                case ParametricFilterType.HighShelf6:
                case ParametricFilterType.HighShelf9:
                case ParametricFilterType.HighShelf12:
                case ParametricFilterType.HighShelf18:
                case ParametricFilterType.HighShelf24:
                case ParametricFilterType.HighShelf36:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                            pivot = new Point(frequency, .5 * gain);
                            return true;
                        case PivotType.SHIFTED:
                            pivot = new Point(frequency, 0);
                            return true;
                        case PivotType.COLUMN:
                            pivot = new Point(0, .5 * gain);
                            return true;
                        case PivotType.Q:
                            // The heights are swapped relative to the low shelves: 0.25·gain for Q
                            // and 0.75·gain for REVERSE_Q.
                            pivot = new Point(frequency * 5 * (MAX_SLOPE - slope + MIN_SLOPE), MIN_SLOPE * gain);
                            return true;
                        case PivotType.REVERSE_Q:
                            {
                                var pivotRatio = 5 * (MAX_SLOPE - slope + MIN_SLOPE);
                                pivot = new Point(frequency / pivotRatio, .75 * gain);
                                return true;
                            }
                    }
                    break;

                case ParametricFilterType.LowpassFirstOrder:
                case ParametricFilterType.HighpassFirstOrder:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                            // Y is 20·log10(q), so q=1 gives 0 and q≈0.707 gives about -3; a q of
                            // 0 gives negative infinity.
                            pivot = new Point(frequency, MIN_FREQUENCY * Math.Log10(q));
                            return true;
                        case PivotType.SHIFTED:
                            pivot = new Point(frequency, 0);
                            return true;
                        case PivotType.COLUMN:
                            pivot = new Point(0, MIN_FREQUENCY * Math.Log10(q));
                            return true;
                    }
                    break;

                case ParametricFilterType.Bandpass:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                            pivot = new Point(frequency, gain);
                            return true;
                        case PivotType.SHIFTED:
                            pivot = new Point(frequency, 0);
                            return true;
                        case PivotType.COLUMN:
                            pivot = new Point(0, gain);
                            return true;
                        case PivotType.Q:
                            {
                                var fourQSquared = 4 * q * q;
                                var twoQ = 2 * q;
                                var x = frequency / twoQ * (1 + Math.Sqrt(1 + fourQSquared));
                                // Bandpass Q pivots sit 3 below the gain, while Peaking halves the
                                // gain instead.
                                pivot = new Point(x, gain - 3);
                                return true;
                            }

                        case PivotType.REVERSE_Q:
                            {
                                var fourQSquared = 4 * q * q;
                                var twoQ = 2 * q;
                                var x = twoQ * frequency / (1 + Math.Sqrt(1 + fourQSquared));
                                pivot = new Point(x, gain - 3);
                                return true;
                            }
                    }
                    break;

                case ParametricFilterType.Peaking:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                            pivot = new Point(frequency, gain);
                            return true;
                        case PivotType.SHIFTED:
                            pivot = new Point(frequency, 0);
                            return true;
                        case PivotType.COLUMN:
                            pivot = new Point(0, gain);
                            return true;
                        case PivotType.Q:
                            {
                                var fourQSquared = 4 * q * q;
                                var twoQ = 2 * q;
                                var x = frequency / twoQ * (1 + Math.Sqrt(1 + fourQSquared));
                                // For gain 6, the Q pivots sit at Y 3.
                                pivot = new Point(x, gain / 2);
                                return true;
                            }
                        case PivotType.REVERSE_Q:
                            {
                                var fourQSquared = 4 * q * q;
                                var twoQ = 2 * q;
                                var x = twoQ * frequency / (1 + Math.Sqrt(1 + fourQSquared));
                                pivot = new Point(x, gain / 2);
                                return true;
                            }
                    }
                    break;
            }
            // Reached for every unmatched pair, including filter types not listed above.
            pivot = default(Point);
            return false;
        }

        /// <summary>
        /// Writes only the parameters the pivot controls and leaves the rest as passed; an
        /// unmatched pair returns false with nothing written. The Q and REVERSE_Q cases read the
        /// incoming frequency, so the caller must pass the current frequency.
        /// </summary>
        public static bool TryGetParamsFromPivot(PivotType pivotType, ParametricFilterType type, Point pivot, ref double frequency, ref double q, ref double gain, ref double slope)
        {
            switch (type)
            {
                case ParametricFilterType.Lowpass:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                        case PivotType.SHIFTED:
                            frequency = pivot.X;
                            return true;
                        case PivotType.Q:
                            // Solves the Q pivot formula for q: q = x·f/(x² - f²), so f=1000 and
                            // x≈1618 give q≈1. X equal to f divides by zero; X below f gives a
                            // negative q, which CoerceQ turns into its maximum.
                            q = pivot.X * frequency / (Math.Pow(pivot.X, 2) - Math.Pow(frequency, 2));
                            return true;
                        case PivotType.REVERSE_Q:
                            // Mirror of the Q case with denominator f² - x²: x=618 and f=1000 give
                            // q≈1, while X above f gives a negative q.
                            q = pivot.X * frequency / (Math.Pow(frequency, 2) - Math.Pow(pivot.X, 2));
                            return true;
                    }
                    break;

                case ParametricFilterType.Highpass:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                        case PivotType.SHIFTED:
                            frequency = pivot.X;
                            return true;
                        case PivotType.Q:
                            q = pivot.X * frequency / (Math.Pow(pivot.X, 2) - Math.Pow(frequency, 2));
                            return true;
                        case PivotType.REVERSE_Q:
                            q = pivot.X * frequency / (Math.Pow(frequency, 2) - Math.Pow(pivot.X, 2));
                            return true;
                    }
                    break;

                case ParametricFilterType.LowShelf6:
                case ParametricFilterType.LowShelf9:
                case ParametricFilterType.LowShelf12:
                case ParametricFilterType.LowShelf18:
                case ParametricFilterType.LowShelf24:
                case ParametricFilterType.LowShelf36:
                case ParametricFilterType.HighShelf6:
                case ParametricFilterType.HighShelf9:
                case ParametricFilterType.HighShelf12:
                case ParametricFilterType.HighShelf18:
                case ParametricFilterType.HighShelf24:
                case ParametricFilterType.HighShelf36:
                    // Low and high shelves share one inversion because they differ only in pivot
                    // heights, and the Q pivots' Y is not read here.
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                            frequency = pivot.X;
                            // Undoes the halving applied when the pivot was built.
                            gain = 2 * pivot.Y;
                            return true;
                        case PivotType.SHIFTED:
                            frequency = pivot.X;
                            return true;
                        case PivotType.COLUMN:
                            gain = 2 * pivot.Y;
                            return true;
                        case PivotType.Q:
                            // Inverts ratio = 5·(1.5 - slope) as slope = 1.5 - 0.2·x/f, so x=250
                            // and f=100 give slope 1. The result is not clamped here; X above
                            // 6.25·f gives a slope below MIN_SLOPE.
                            slope = MAX_SLOPE - .2 * pivot.X / frequency + MIN_SLOPE;
                            return true;
                        case PivotType.REVERSE_Q:
                            {
                                // The reverse pivot lies below the frequency, so the ratio is f/x:
                                // f=100 and x=40 give 2.5 and slope 1. A pivot X of 0 divides by
                                // zero.
                                var pivotRatio = frequency / pivot.X;
                                slope = MAX_SLOPE - .2 * pivotRatio + MIN_SLOPE;
                                return true;
                            }
                    }
                    break;

                case ParametricFilterType.LowpassFirstOrder:
                case ParametricFilterType.HighpassFirstOrder:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                            frequency = pivot.X;
                            // Inverse of 20·log10(q): Y 0 gives q 1 and Y -3 gives q≈0.708, and
                            // the result is always positive.
                            q = Math.Pow(10, pivot.Y / MIN_FREQUENCY);
                            return true;
                        case PivotType.SHIFTED:
                            frequency = pivot.X;
                            return true;
                        case PivotType.COLUMN:
                            q = Math.Pow(10, pivot.Y / MIN_FREQUENCY);
                            return true;
                    }
                    break;

                case ParametricFilterType.Bandpass:
                // Bandpass and Peaking share one inversion because the Q pivots' differing heights
                // are not read here.
                case ParametricFilterType.Peaking:
                    switch (pivotType)
                    {
                        case PivotType.CLEAN:
                            frequency = pivot.X;
                            gain = pivot.Y;
                            return true;
                        case PivotType.SHIFTED:
                            frequency = pivot.X;
                            return true;
                        case PivotType.COLUMN:
                            gain = pivot.Y;
                            return true;
                        case PivotType.Q:
                            q = pivot.X * frequency / (Math.Pow(pivot.X, 2) - Math.Pow(frequency, 2));
                            return true;
                        case PivotType.REVERSE_Q:
                            q = pivot.X * frequency / (Math.Pow(frequency, 2) - Math.Pow(pivot.X, 2));
                            return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Shelves, Bandpass and Peaking report every PivotType value. Lowpass and Highpass report
        /// only CLEAN, Q and REVERSE_Q. The first-order types report CLEAN, SHIFTED and COLUMN,
        /// matching their cases in the conversion methods. Unlisted types give false.
        /// </summary>
        public static bool IsPivotTypeSupported(ParametricFilterType filterType, PivotType pivotType)
        {
            switch (filterType)
            {
                case ParametricFilterType.Lowpass:
                case ParametricFilterType.Highpass:
                    return pivotType == PivotType.CLEAN || pivotType == PivotType.Q || pivotType == PivotType.REVERSE_Q;

                case ParametricFilterType.LowShelf6:
                case ParametricFilterType.LowShelf9:
                case ParametricFilterType.LowShelf12:
                case ParametricFilterType.LowShelf18:
                case ParametricFilterType.LowShelf24:
                case ParametricFilterType.LowShelf36:
                case ParametricFilterType.HighShelf6:
                case ParametricFilterType.HighShelf9:
                case ParametricFilterType.HighShelf12:
                case ParametricFilterType.HighShelf18:
                case ParametricFilterType.HighShelf24:
                case ParametricFilterType.HighShelf36:
                    return true;

                case ParametricFilterType.LowpassFirstOrder:
                case ParametricFilterType.HighpassFirstOrder:
                    return pivotType == PivotType.CLEAN || pivotType == PivotType.SHIFTED || pivotType == PivotType.COLUMN;

                case ParametricFilterType.Bandpass:
                case ParametricFilterType.Peaking:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The value goes through Common.CoerceFrequency, is clamped to 20–20000 and is then
        /// rounded to a whole number. Math.Round(double) sends midpoints to even, so 20.5 becomes
        /// 20; the whole-number bounds keep rounding inside the range.
        /// </summary>
        public static double CoerceFrequency(double frequency) =>
            Math.Round(Common.CoerceFrequency(frequency)
                .Clamp(MIN_FREQUENCY, MAX_FREQUENCY));

        /// <summary>
        /// A negative q returns the maximum, not the minimum. Otherwise the value is rounded and
        /// then clamped, so with the defaults 0.04 becomes 0.1, 12.34 becomes 12.3 and -1 becomes
        /// 30.
        /// </summary>
        public static double CoerceQ(double q, double minimum = MIN_Q, double maximum = MAX_Q, int decimals = 1)
        {
            if (q < 0) return maximum;

            return q
                .Round(decimals)
                .Clamp(minimum, maximum);
        }

        /// <summary>
        /// Rounded to one decimal and then clamped to ±15, so 20 becomes 15.
        /// </summary>
        public static double CoerceGain(double gain) =>
            gain
                .Round(1)
                .Clamp(MIN_GAIN, MAX_GAIN);

        /// <summary>
        /// Rounded to two decimals and then clamped, so 0.1 becomes 0.25 and 2 becomes 1.25.
        /// </summary>
        public static double CoerceSlope(double slope) =>
            slope
                .Round(2)
                .Clamp(MIN_SLOPE, MAX_SLOPE);

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// The base receives the 20–20000 range plus two further values; Coerce ignores its
        /// parameter and defers to CoerceFrequency.
        /// </summary>
        private class InnerFrequencyCoercer : DalroVio.Generic.DoubleChangeableValueCoercer
        {
            #region Constructors

            public InnerFrequencyCoercer() : base(MIN_FREQUENCY, MAX_FREQUENCY, 1, 10) { }

            #endregion Constructors

            #region Methods

            public override double Coerce(double value, object parameter) => CoerceFrequency(value);

            #endregion Methods
        }

        /// <summary>
        /// The base receives the ±15 range; Coerce ignores its parameter and defers to CoerceGain.
        /// </summary>
        private class InnerGainCoercer : DalroVio.Generic.DoubleChangeableValueCoercer
        {
            #region Constructors

            public InnerGainCoercer() : base(MIN_GAIN, MAX_GAIN, 0.1, 1) { }

            #endregion Constructors

            #region Methods

            public override double Coerce(double value, object parameter) => CoerceGain(value);

            #endregion Methods
        }

        /// <summary>
        /// The base receives the default Q range; Coerce uses CoerceQ with its defaults, so a
        /// negative value becomes 30.
        /// </summary>
        private class InnerQCoercer : DalroVio.Generic.DoubleChangeableValueCoercer
        {
            #region Constructors

            public InnerQCoercer() : base(MIN_Q, MAX_Q, 0.1, 1) { }

            #endregion Constructors

            #region Methods

            public override double Coerce(double value, object parameter) => CoerceQ(value);

            #endregion Methods
        }

        /// <summary>
        /// Public so callers can choose their own Q range; it coerces to two decimals against the
        /// base Minimum and Maximum, so a negative value becomes that Maximum.
        /// </summary>
        public class CustomQCoercer : DalroVio.Generic.DoubleChangeableValueCoercer
        {
            #region Constructors

            public CustomQCoercer(double minimum, double maximum) : base(minimum, maximum, 0.01, 1) { }

            #endregion Constructors

            #region Methods

            public override double Coerce(double value, object parameter) => CoerceQ(value, Minimum, Maximum, 2);

            #endregion Methods
        }

        /// <summary>
        /// The base receives the slope range; Coerce ignores its parameter and defers to
        /// CoerceSlope.
        /// </summary>
        private class InnerSlopeCoercer : DalroVio.Generic.DoubleChangeableValueCoercer
        {
            #region Constructors

            public InnerSlopeCoercer() : base(MIN_SLOPE, MAX_SLOPE, 0.01, 0.1) { }

            #endregion Constructors

            #region Methods

            public override double Coerce(double value, object parameter) => CoerceSlope(value);

            #endregion Methods
        }
        
        /// <summary>
        /// Holds the single shared coercer instances; the runtime initializes these static readonly
        /// fields once for the type.
        /// </summary>
        private static class Instancer
        {
            #region Fields

            internal static readonly DalroVio.Generic.DoubleChangeableValueCoercer _FrequencyCoercer = new InnerFrequencyCoercer();
            internal static readonly DalroVio.Generic.DoubleChangeableValueCoercer _SlopeCoercer = new InnerSlopeCoercer();
            internal static readonly DalroVio.Generic.DoubleChangeableValueCoercer _GainCoercer = new InnerGainCoercer();
            internal static readonly DalroVio.Generic.DoubleChangeableValueCoercer _QCoercer = new InnerQCoercer();

            #endregion Fields
        }

       
        /// <summary>
        /// Holds one native coefficient array computed for a single parameter set and never changed
        /// after construction.
        /// </summary>
        private class ParametricCoefficients : IFilterCoefficients
        {
            #region Constructors

            public ParametricCoefficients(FiltersDefinition definition, ParametricFilterType type, double frequency, double gain, double q, double slope)
            {
                // Every shelf order collapses to the 12 variant; this must run before
                // shouldUseSlope, which recognizes only those two, or LowShelf6 would be sent q
                // instead of slope.
                ParametricFilterType coercedType = coerceType(type);
                // The native call takes one shape value: slope for shelves and q otherwise, with
                // the other ignored.
                double useParameter = shouldUseSlope(coercedType) ? slope : q;
                // Both enums cross as their int values, so reordering either enum changes what is
                // sent.
                m_coefficients = KdspDll.Parametric.CalculateCoefficients((int)definition, frequency, gain, useParameter, (int)coercedType);
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Converts magnitude to decibels and replaces positive or negative infinity with
            /// ±10000, so infinities never reach the caller; phase is converted to degrees.
            /// </summary>
            public void GetOutputSamples(double frequency, out double magnitude, out double phase)
            {
                KdspDll.Parametric.GetOutputSamples(m_coefficients, frequency, out magnitude, out phase);
                magnitude = Common.ConvertToDecibels(magnitude);
                if (double.IsPositiveInfinity(magnitude))
                    magnitude = 10000;
                else if (double.IsNegativeInfinity(magnitude))
                    magnitude = -10000;
                phase = Common.ConvertToDegrees(phase);
            }

            /// <summary>
            /// True only for LowShelf12 and HighShelf12, so it must receive the coerced type.
            /// </summary>
            private static bool shouldUseSlope(ParametricFilterType type)
            {
                switch (type)
                {
                    case ParametricFilterType.LowShelf12:
                    case ParametricFilterType.HighShelf12:
                        return true;
                    default:
                        return false;
                }
            }

            private static ParametricFilterType coerceType(ParametricFilterType type)
            {
                switch (type)
                {
                    case ParametricFilterType.LowShelf6:
                    case ParametricFilterType.LowShelf9:
                    case ParametricFilterType.LowShelf18:
                    case ParametricFilterType.LowShelf24:
                    case ParametricFilterType.LowShelf36:
                        return ParametricFilterType.LowShelf12;

                    case ParametricFilterType.HighShelf6:
                    case ParametricFilterType.HighShelf9:
                    case ParametricFilterType.HighShelf18:
                    case ParametricFilterType.HighShelf24:
                    case ParametricFilterType.HighShelf36:
                        return ParametricFilterType.HighShelf12;
                    default:
                        return type;
                }
            }

            #endregion Methods

            #region Fields

            /// <summary>
            /// The array produced by KdspDll, read only by passing it back to KdspDll.
            /// </summary>
            private readonly double[] m_coefficients;

            #endregion Fields
        }

        #endregion Nested Types
    }
}
