/*
 * Builds, once in the static constructor, a shared sorted frequency axis and a matching list of
 * zeros describing a flat response. Axis points come from GenerateX over a logarithmic index
 * range, with extra boundary frequencies merged in before deduplication and sorting.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static DalroVio.ScaleProvider;
using DalroVio.Graphics.PointGenerators;

namespace DalroVio.Audio.Common.Filters
{
    /// <summary>
    /// Common static methods and properties of all filters
    /// </summary>
    public static class FilterCommons
    {
        public static ReadOnlyCollection<double> FlatSamples { get; private set; }

        public static ReadOnlyCollection<double> Frequencies { get; private set; }

        public static double SamplesPass { get; private set; }

        static FilterCommons()
        {
            // This must be set before the loop, because GenerateX reads SamplesPass.
            SamplesPass = Log10.GetPassFromCount(10, 25000, 1088);
            var frequencies = new List<double>();
            for (var index = 0; index < 1088; index++)
            {
                var graphicPoint = GenerateX(index);
                frequencies.Add(System.Math.Round(graphicPoint));

                // At or below 100 the unrounded value is kept as well, giving low frequencies
                // finer resolution: 12.7 adds both 13 and 12.7, while 512.3 adds only 512.
                if (graphicPoint <= 100)
                {
                    frequencies.Add(graphicPoint);
                }
            }

            frequencies.Add(10);
            frequencies.Add(25000);

            frequencies.Add(20);
            frequencies.Add(20000);

            frequencies.Add(10);
            frequencies.Add(24675);

            frequencies.Add(20);
            frequencies.Add(20000);

            // Distinct drops the boundary values that were added twice and any rounding
            // collisions, and the list is then sorted.
            frequencies = frequencies.Distinct().ToList();
            frequencies.Sort();

            // This has the same count as Frequencies, so FlatSamples[i] pairs with Frequencies[i].
            var zeroMagnitudes = Enumerable.Repeat(0.0, frequencies.Count).ToList();

            Frequencies = frequencies.AsReadOnly();
            FlatSamples = zeroMagnitudes.AsReadOnly();
        }

        public static double GenerateX(int index)
        {
            var x = BasePointGenerator.GetLogarithmicSampleInput(10, SamplesPass, index);
            return Common.CoerceFrequency(x);
        }
    }
}
