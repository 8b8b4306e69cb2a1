using System;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;

namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// State details with a lower and an upper limit: values given to the component are coerced
    /// into [<see cref="Minimum"/>, <see cref="Maximum"/>].
    /// </summary>
    public class RangedStateDetails<T> : StateDetails<T>, IRangedStateDetails<T>
        where T : struct, IComparable, IFormattable, IConvertible, IComparable<T>, IEquatable<T>
    {
        /// <param name="defaultValue">The default value.</param>
        /// <param name="minimum">The lowest value allowed.</param>
        /// <param name="maximum">The highest value allowed.</param>
        public RangedStateDetails(T defaultValue, T minimum, T maximum)
            : this(defaultValue, new RangedValueCoercer<T>(minimum, maximum))
        {
        }

        /// <param name="defaultValue">The default value.</param>
        /// <param name="coercer">The coercer giving the limits.</param>
        public RangedStateDetails(T defaultValue, RangedValueCoercer<T> coercer)
            : base(defaultValue, coercer ?? throw new ArgumentNullException(nameof(coercer)))
        {
            Minimum = coercer.Minimum;
            Maximum = coercer.Maximum;
        }

        public T Minimum { get; }

        public T Maximum { get; }
    }
}
