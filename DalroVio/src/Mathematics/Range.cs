using System;

namespace DalroVio.Mathematics
{
    /// <summary>
    /// A closed interval [LowerBound, UpperBound]; public and settable so it serializes to XML.
    /// </summary>
    public class Range<T> where T : IComparable<T>
    {
        public T LowerBound { get; set; }

        public T UpperBound { get; set; }

        public Range()
        {
        }

        public Range(T lowerBound, T upperBound)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public bool Contains(T value)
        {
            return Compare(value, this) == 0;
        }

        /// <summary>
        /// Negative when <paramref name="value"/> is below the range, positive when above it, zero
        /// when inside it (bounds included).
        /// </summary>
        public static int Compare(T value, Range<T> range)
        {
            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }

            if (value.CompareTo(range.LowerBound) < 0)
            {
                return -1;
            }

            if (value.CompareTo(range.UpperBound) > 0)
            {
                return 1;
            }

            return 0;
        }

        public override string ToString() => $"[{LowerBound}, {UpperBound}]";
    }
}
