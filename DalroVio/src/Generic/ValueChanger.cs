/*
 * Abstract rule for applying a change to a numeric-like struct value. Its default implementation
 * adds the change through Operator<T>.Add.
 */
using DalroVio.Mathematics;
using System;

namespace DalroVio.Generic
{
	public abstract class ValueChanger<T> : IValueChanger<T>
	where T : struct, IComparable, IFormattable, IConvertible, IComparable<T>, IEquatable<T>

	{
		private static ValueChanger<T> m_Default;

		public abstract T ApplyChange(T value, T baseChange);
		public static ValueChanger<T> Default
		{
			// The default instance is created on the first read and reused after that.
			get { return m_Default ?? (m_Default = new DefaultValueChanger()); }
		}

		protected ValueChanger()
		{
		}
		private class DefaultValueChanger : ValueChanger<T>
		{
			public override T ApplyChange(T value, T change)
			{
				return Operator<T>.Add(value, change);
			}
		}
	}
}
