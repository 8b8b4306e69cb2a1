/*
 * Evaluates the discrete-time Fourier transform of a finite tap sequence at chosen frequencies,
 * summing each tap times exp(-2πi·f·n/fs), where n is the tap's index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace DalroVio.Mathematics
{
    public static class Fourier
    {
        public static Complex ComputeSample(IEnumerable<double> taps, double samplingFrequency, double frequency)
        {
            if (taps == null)
                throw new ArgumentNullException(nameof(taps));

            if (samplingFrequency <= 0)
                throw new ArgumentOutOfRangeException(nameof(samplingFrequency), @"Must be strictly positive");

            // Empty taps give Complex.Zero. Example: taps 1,1 with fs 2 and f 1 give 1 + e^(-iπ) =
            // 0.
            var result = Complex.Zero;
            double n = 0;

            foreach (double tap in taps)
            {
                result += tap * Complex.Exp(new Complex(0, -2 * Math.PI * frequency * n / samplingFrequency));
                n++;
            }

            return result;
        }

        public static IEnumerable<Complex> ComputeSamples(IEnumerable<double> taps, double samplingFrequency, params double[] frequencies)
        {
            // Lazy: the taps are enumerated again for each frequency, and the samplingFrequency
            // check runs only once the results are enumerated.
            return frequencies.Select(frequency => ComputeSample(taps, samplingFrequency, frequency));
        }
    }
}
