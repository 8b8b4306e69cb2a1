// Managed stand-in for the native kdspdll filter library (not part of this repository, Windows-only):
// it computes the same quantities from the analog prototypes of the filters, so curves can be drawn
// where the native library is absent. Magnitudes are linear, phases in radians, as the callers expect.
using System;
using System.Numerics;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Wrapper.Audio.KDSPSupport
{
    public static class KdspDll
    {
        /// <summary>
        /// Second-order (biquad) sections: coefficients are { b2, b1, b0, a2, a1, a0, f0 } of
        /// H(s) = (b2 s² + b1 s + b0) / (a2 s² + a1 s + a0), with s normalized to f0.
        /// </summary>
        public static class Parametric
        {
            /// <param name="definition">FiltersDefinition of the caller; every definition uses the same prototypes here.</param>
            /// <param name="parameter">Q, or the slope for the shelving types.</param>
            public static double[] CalculateCoefficients(int definition, double frequency, double gain, double parameter, int type)
            {
                double a = Math.Pow(10d, gain / 40d);
                double q = parameter > 0 ? parameter : 0.7071;
                switch ((ParametricFilterType)type)
                {
                    case ParametricFilterType.LowShelving12:
                    case ParametricFilterType.HighShelving12:
                    {
                        // Shelf slope S (1 = steepest monotonic) turned into Q as in the audio EQ cookbook.
                        double s = parameter > 0 ? parameter : 1d;
                        double inv = Math.Sqrt(Math.Max((a + 1d / a) * (1d / s - 1d) + 2d, 0d));
                        double k = Math.Sqrt(a) * inv;
                        return (ParametricFilterType)type == ParametricFilterType.LowShelving12
                            ? new[] { a, a * k, a * a, a, k, 1d, frequency }
                            : new[] { a * a, a * k, a, 1d, k, a, frequency };
                    }
                    case ParametricFilterType.LowShelving:
                        return new[] { a, a * Math.Sqrt(a) / q, a * a, a, Math.Sqrt(a) / q, 1d, frequency };
                    case ParametricFilterType.HighShelving:
                        return new[] { a * a, a * Math.Sqrt(a) / q, a, 1d, Math.Sqrt(a) / q, a, frequency };
                    case ParametricFilterType.LowPass:
                        return new[] { 0d, 0d, 1d, 1d, 1d / q, 1d, frequency };
                    case ParametricFilterType.HighPass:
                        return new[] { 1d, 0d, 0d, 1d, 1d / q, 1d, frequency };
                    case ParametricFilterType.LowpassFirstOrder:
                        return new[] { 0d, 0d, 1d, 0d, 1d, 1d, frequency };
                    case ParametricFilterType.HighpassFirstOrder:
                        return new[] { 0d, 1d, 0d, 0d, 1d, 1d, frequency };
                    case ParametricFilterType.BandPass:
                        return new[] { 0d, 1d / q, 0d, 1d, 1d / q, 1d, frequency };
                    case ParametricFilterType.BandStop:
                        return new[] { 1d, 0d, 1d, 1d, 1d / q, 1d, frequency };
                    case ParametricFilterType.AllPass:
                        return new[] { 1d, -1d / q, 1d, 1d, 1d / q, 1d, frequency };
                    default:
                        // Peaking: gain at f0, bandwidth set by Q.
                        return new[] { 1d, a / q, 1d, 1d, 1d / (a * q), 1d, frequency };
                }
            }

            public static void GetOutputSamples(double[] coefficients, double frequency, out double magnitude, out double phase)
            {
                var s = new Complex(0d, frequency / coefficients[6]);
                Complex h = (coefficients[0] * s * s + coefficients[1] * s + coefficients[2])
                    / (coefficients[3] * s * s + coefficients[4] * s + coefficients[5]);
                magnitude = h.Magnitude;
                phase = h.Phase;
            }
        }

        /// <summary>
        /// Crossover sections of the given order: coefficients are { kind, order, f0 }.
        /// </summary>
        public static class Crossover
        {
            public static double[] CalculateCoefficients(int alignment, int kind, double frequency, int order)
            {
                return new double[] { kind, Math.Max(order, 1), frequency };
            }

            public static void GetOutputSamples(int alignment, double[] coefficients, double frequency, out double magnitude, out double phase)
            {
                bool highPass = (CrossoverFilterKind)(int)coefficients[0] == CrossoverFilterKind.HighPass;
                int order = (int)coefficients[1];
                var s = new Complex(0d, frequency / coefficients[2]);
                // A high-pass is the low-pass prototype at 1/s.
                var p = highPass ? 1d / s : s;
                Complex h;
                switch ((CrossoverFilterAlignment)alignment)
                {
                    case CrossoverFilterAlignment.Butterworth:
                        h = butterworth(p, order);
                        break;
                    case CrossoverFilterAlignment.Bessel:
                        h = bessel(p, order);
                        break;
                    case CrossoverFilterAlignment.LinkwitzRiley:
                        h = linkwitzRiley(p, order);
                        break;
                    default:
                        // Linear-phase (FIR) alignments: the Linkwitz-Riley magnitude with no phase shift
                        // once the constant delay is taken out.
                        h = linkwitzRiley(p, order).Magnitude;
                        break;
                }
                magnitude = h.Magnitude;
                phase = h.Phase;
            }

            private static Complex butterworth(Complex s, int order)
            {
                Complex den = Complex.One;
                for (int k = 1; k <= order; k++)
                    den *= s - Complex.FromPolarCoordinates(1d, Math.PI * (2 * k + order - 1) / (2d * order));
                return 1d / den;
            }

            private static Complex linkwitzRiley(Complex s, int order)
            {
                // Two cascaded Butterworth sections of half the order; an odd order falls back to Butterworth.
                if (order % 2 != 0)
                    return butterworth(s, order);
                var half = butterworth(s, order / 2);
                return half * half;
            }

            private static Complex bessel(Complex s, int order)
            {
                // Reverse Bessel polynomial: a_k = (2n-k)! / (2^(n-k) k! (n-k)!).
                Complex den = Complex.Zero;
                double a0 = 0d;
                for (int k = 0; k <= order; k++)
                {
                    double ak = factorial(2 * order - k) / (Math.Pow(2d, order - k) * factorial(k) * factorial(order - k));
                    if (k == 0)
                        a0 = ak;
                    den += ak * Complex.Pow(s, k);
                }
                return a0 / den;
            }

            private static double factorial(int n)
            {
                double result = 1d;
                for (int i = 2; i <= n; i++)
                    result *= i;
                return result;
            }
        }
    }
}
