/*
 * Lazily yields a frequency sweep from start to end, either spaced by a fixed step or spaced
 * evenly on a log2 scale with a set number of points per octave. A nonzero multipleOf rounds start
 * up and end down to that multiple and also rounds the points or the step. Each mode yields the
 * end frequency last unless the final point is already within 1e-6 of it.
 */
using System;
using System.Collections.Generic;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Helper
{
    public static class FrequencyHelper
    {
        public static IEnumerable<double> EnumerateFrequencies(double startFreq, double endFreq, double deltaFreq, bool usePointsPerOctave, int pointsPerOctave, double multipleOf = 5)
        {
            var useMultiple = false;
            if (multipleOf != 0)
            {
                useMultiple = true;
                startFreq = startFreq.RoundToNextMultiple(multipleOf);
                endFreq = endFreq.RoundToPreviousMultiple(multipleOf);
            }

            if (usePointsPerOctave)
            {
                var startLog = Math.Log2(startFreq);
                var endLog = Math.Log2(endFreq);
                var deltaLog = 1.0 / pointsPerOctave;

                var prev = double.MinValue;

                // The loop stops before endLog, so the end frequency itself only comes from the
                // check after the loop.
                for (var log = startLog; log < endLog; log += deltaLog)
                {
                    var freq = Math.Pow(2, log);
                    if (useMultiple)
                    {
                        freq = freq.RoundToMultiple(multipleOf);
                        // Rounding can turn neighbouring log points into the same value; such a
                        // repeat is skipped and prev keeps the earlier value.
                        if (Math.Abs(freq - prev) < 1e-06)
                        {
                            continue;
                        }
                    }
                    prev = freq;
                    yield return freq;

                }

                if (Math.Abs(prev - endFreq) > 1e-06)
                {
                    yield return endFreq;
                }
            }
            else
            {
                if (useMultiple)
                {
                    deltaFreq = deltaFreq.RoundToNextMultiple(multipleOf);
                }
                var prev = double.MinValue;
                // With multipleOf 0, start 20, end 100 and step 30, this yields 20, 50 and 80, and
                // then 100 is added after the loop.
                for (var freq = startFreq; freq <= endFreq; freq += deltaFreq)
                {
                    prev = freq;
                    yield return freq;
                }

                if (Math.Abs(prev - endFreq) > 1e-06)
                    yield return endFreq;
            }
        }
    }
}
