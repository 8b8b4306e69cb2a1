/*
 * Snaps a value down to the largest allowed value that does not exceed it.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Generic
{
    public class ThresholdValueCoercer<T> : EnumerableValueCoercer<T>
        where T : IComparable
    {
        public ThresholdValueCoercer(IEnumerable<T> allowedValues)
            : base(allowedValues)
        {
            // FindLast in Coerce returns the largest match only because this sort leaves the array
            // in ascending order.
            Array.Sort(m_allowedValues);
        }

        public override T Coerce(T value, object parameter)
        {
            // With allowed values 10, 20 and 30, an input of 25 becomes 20. An input below 10
            // becomes default(T).
            value = Array.FindLast(m_allowedValues, x => x.CompareTo(value) <= 0);

            return base.Coerce(value, parameter);
        }
    }
}
