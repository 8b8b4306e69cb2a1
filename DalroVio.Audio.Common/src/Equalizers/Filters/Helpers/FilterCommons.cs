/*
 * Builds, once in the static constructor, a shared sorted list of distinct frequencies from 1088
 * generated points plus fixed edge values, and a zero-filled list of the same length, so a flat
 * response lines up index for index with Frequencies. SamplesPass is assigned first because
 * GenerateX reads it for every index.
 */
namespace DalroVio.Audio.Common.Equalizers.Filters.Helpers
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Collections.Generic;
    using System;
    using Graphics;
    using Graphics.PointGenerators;
    using static ScaleProvider;
    public static class FilterCommons
    {
        #region Public Properties

        public static ReadOnlyCollection<double> FlatSamples { get; private set; }

        public static ReadOnlyCollection<double> Frequencies { get; private set; }

        public static double SamplesPass { get; private set; }
        #endregion

        #region Constructors

        static FilterCommons()
        {
            SamplesPass = Log10.GetPassFromCount(10, 25000, 1088);
            var frequencies = new List<double>();
            for (int i = 0; i < 1088; i++)
            {
                double x = GenerateX(i);
                frequencies.Add(Math.Round(x));
                // Points at or below 100 Hz are added both rounded and exact, so the low end keeps
                // fractional frequencies; higher points keep only the whole-Hz value.
                if (x <= 100)
                {
                    frequencies.Add(x);
                }
            }

            frequencies.Add(10);
            frequencies.Add(25000);
            frequencies.Add(20);
            frequencies.Add(20000);
            
            frequencies.Add(10);
            frequencies.Add(20900);
            frequencies.Add(20);
            frequencies.Add(20000);
            // Repeated edge values are harmless, since Distinct drops them before sorting.
            frequencies = frequencies.Distinct().ToList();
            frequencies.Sort();

            var samples = Enumerable.Repeat(0.0, frequencies.Count).ToList();
            Frequencies = frequencies.AsReadOnly();
            FlatSamples = samples.AsReadOnly();
        }
        #endregion

        #region Public Methods

        public static double GenerateX(int index) => Common.CoerceFrequency(Log10.GenerateValue(10, index, SamplesPass));
        #endregion
    }
}
