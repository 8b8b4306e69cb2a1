using System;

namespace DalroVio.Extensions
{
    public static class DateTimeLooseExtensions
    {
        /// <summary>
        /// Two instants closer than this count as the same moment: about the resolution of the
        /// system timers, which may fire a little early.
        /// </summary>
        public static readonly TimeSpan LooseTolerance = TimeSpan.FromMilliseconds(20);

        /// <summary>
        /// Like CompareTo, but instants within <see cref="LooseTolerance"/> of each other compare
        /// as equal (0).
        /// </summary>
        public static int LooseCompareTo(this DateTime current, DateTime other)
        {
            TimeSpan difference = current - other;

            if (difference.Duration() < LooseTolerance)
            {
                return 0;
            }

            return difference > TimeSpan.Zero ? 1 : -1;
        }
    }
}
