// Managed stand-in for the native librCosFilter library (not part of this repository, Windows-only):
// it computes the dual raised-cosine shelf response directly on a logarithmic frequency axis.
// Magnitudes are linear and phases in radians, as the callers expect.
using System;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Wrapper.Audio.RCosFilter
{
    public static class LibRCosFilter
    {
        public static class DualRaisedCosineShelf
        {
            public static Coefficients CalculateCoefficients(int coefficientsNumber, uint type, double frequencyA, double frequencyB, double gainA, double gainB, double slopeA, double slopeB)
            {
                return new Coefficients((DualRaisedCosineShelfType)type, frequencyA, frequencyB, gainA, gainB, slopeA, slopeB);
            }

            /// <summary>
            /// Two shelves, each a raised-cosine step of its gain (dB) centred on its frequency and
            /// as wide as its slope in octaves. A low shelf acts below its frequency, a high shelf above.
            /// </summary>
            public sealed class Coefficients : IDisposable
            {
                private readonly DualRaisedCosineShelfType m_type;
                private readonly double m_frequencyA, m_frequencyB, m_gainA, m_gainB, m_slopeA, m_slopeB;
                private bool m_disposed;

                internal Coefficients(DualRaisedCosineShelfType type, double frequencyA, double frequencyB, double gainA, double gainB, double slopeA, double slopeB)
                {
                    m_type = type;
                    m_frequencyA = frequencyA;
                    m_frequencyB = frequencyB;
                    m_gainA = gainA;
                    m_gainB = gainB;
                    m_slopeA = slopeA;
                    m_slopeB = slopeB;
                }

                public void GetOutputSamples(double frequency, out double magnitude, out double phase)
                {
                    if (m_disposed)
                        throw new ObjectDisposedException(nameof(Coefficients));
                    double db = 0d;
                    if (m_type.HasFlag(DualRaisedCosineShelfType.ShelfAEnabled))
                        db += m_gainA * shelf(frequency, m_frequencyA, m_slopeA, m_type.HasFlag(DualRaisedCosineShelfType.ShelfAIsLowShelf));
                    if (m_type.HasFlag(DualRaisedCosineShelfType.ShelfBEnabled))
                        db += m_gainB * shelf(frequency, m_frequencyB, m_slopeB, m_type.HasFlag(DualRaisedCosineShelfType.ShelfBIsLowShelf));
                    magnitude = Math.Pow(10d, db / 20d);
                    phase = 0d;
                }

                private static double shelf(double frequency, double centre, double widthOctaves, bool lowShelf)
                {
                    double x = Math.Log2(frequency / centre) / Math.Max(widthOctaves, 1e-6);
                    // 0 below the band, 1 above it, raised cosine in between.
                    double w = x <= -0.5 ? 0d : x >= 0.5 ? 1d : 0.5 * (1d - Math.Cos(Math.PI * (x + 0.5)));
                    return lowShelf ? 1d - w : w;
                }

                public void Dispose()
                {
                    m_disposed = true;
                }
            }
        }
    }
}
