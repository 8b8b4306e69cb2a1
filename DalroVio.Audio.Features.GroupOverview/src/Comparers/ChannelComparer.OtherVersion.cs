/*
 * Orders groupable channels for sorted lists, first by amplifier name in ordinal order and then by
 * Index within the same amplifier.
 */
using System;
using System.Collections;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Features.GroupOverview.Comparers
{
    public class ChannelComparer : IComparer
    {
        /// <summary>
        /// Holds the single shared instance returned by Default.
        /// </summary>
        private static class Instancer
        {
            public static readonly ChannelComparer _Instance = new ChannelComparer();
        }

        public static ChannelComparer Default { get { return Instancer._Instance; } }

        public int Compare(object x, object y)
        {
            // Null or non-IGroupable arguments compare as equal and return 0.
            if (x == null || y == null || !(x is IGroupable) || !(y is IGroupable))
            {
                  return 0;
            }

            IGroupable c1 = x as IGroupable;
            IGroupable c2 = y as IGroupable;

            if (c1.AmplifierName == c2.AmplifierName)
            {
                // For the same amplifier the result is the index difference, e.g. Index 3 against
                // Index 5 gives -2, so the lower index sorts first.
                var i= c1.Index - c2.Index;
                return i;
            }

            return String.CompareOrdinal(c1.AmplifierName, c2.AmplifierName);
        }
    }
}
