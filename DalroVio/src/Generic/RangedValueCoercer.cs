/*
 * Clamps values of a comparable struct type into an inclusive Minimum to Maximum range. The bounds
 * and comparer are fixed at construction, and CoerceMinMax is shared with subclasses so they can
 * clamp after their own adjustments.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Generic
{
	public class RangedValueCoercer<T> : ValueCoercer<T>
	       where T : struct, IComparable, IFormattable, IConvertible, IComparable<T>, IEquatable<T>

	{
		public IComparer<T> Comparer { get; }
		public T Maximum { get; }
		public T Minimum { get; }

		public RangedValueCoercer(T minimum, T maximum) : this(Comparer<T>.Default, minimum, maximum)
		{
		}

		public RangedValueCoercer(IComparer<T> comparer, T minimum, T maximum)
		{
			if (comparer == null)
				throw new ArgumentNullException(nameof(comparer));

			// Equal bounds are allowed, which pins every coerced value to that single value.
			if (comparer.Compare(minimum, maximum) > 0)
				throw new ArgumentException("The minimum value must be less than or equal to the maximum value", nameof(minimum));

			Minimum = minimum;
			Maximum = maximum;
			Comparer = comparer;
		}

		/// <summary>
		/// With Minimum 0 and Maximum 10, an input of -3 returns 0, 10 returns 10 and 12 returns
		/// 10.
		/// </summary>
		protected T CoerceMinMax(T value)
		{
			var comparer = Comparer;
			T minimum = Minimum;
			if (comparer.Compare(value, minimum) < 0)
				return minimum;

			T maximum = Maximum;
			if (comparer.Compare(value, maximum) <= 0)
				return value;
			
			return maximum;
			}
		/// <summary>
		/// The parameter argument is ignored, so only the range limits the result.
		/// </summary>
		public override T Coerce(T value, object parameter)
		{
			return CoerceMinMax(value);
		}
	}
}
