using System;
using System.Collections.Generic;

namespace DalroVio.Generic
{
	/// <summary>
	/// A ranged coercer that also knows the small and large steps a value is changed by.
	/// </summary>
	public class ChangeableValueCoercer<T> : RangedValueCoercer<T>
	       where T : struct, IComparable, IFormattable, IConvertible, IComparable<T>, IEquatable<T>
	{
		public T SmallChange { get; }
		public T LargeChange { get; }

		public ChangeableValueCoercer(T minimum, T maximum, T smallChange, T largeChange)
			: base(minimum, maximum)
		{
			SmallChange = smallChange;
			LargeChange = largeChange;
		}
	}
}
