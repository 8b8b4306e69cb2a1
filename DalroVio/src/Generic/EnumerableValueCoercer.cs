using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Generic
{
	/// <summary>
	/// Allows only the values of a fixed set: a value in the set passes, any other value becomes
	/// the first value of the set.
	/// </summary>
	public class EnumerableValueCoercer<T> : ValueCoercer<T>
	{
		protected readonly T[] m_allowedValues;

		public IEnumerable<T> AllowedValues => m_allowedValues;

		public EnumerableValueCoercer(params T[] allowedValues)
			: this((IEnumerable<T>)allowedValues)
		{
		}

		public EnumerableValueCoercer(IEnumerable<T> allowedValues)
		{
			if (allowedValues == null)
				throw new ArgumentNullException(nameof(allowedValues));

			m_allowedValues = allowedValues.Distinct().ToArray();

			// No values given for an enum: every member of the enum is allowed.
			if (m_allowedValues.Length == 0 && typeof(T).IsEnum)
				m_allowedValues = Enum.GetValues(typeof(T)).Cast<T>().ToArray();

			if (m_allowedValues.Length == 0)
				throw new ArgumentException("At least one allowed value must be provided", nameof(allowedValues));
		}

		public override T Coerce(T value, object parameter)
		{
			return Array.IndexOf(m_allowedValues, value) >= 0 ? value : m_allowedValues[0];
		}
	}

	/// <summary>
	/// Ready-made enumerable coercers.
	/// </summary>
	public static class EnumerableValueCoercer
	{
		/// <summary>
		/// Allows both booleans; <paramref name="defaultValue" /> is listed first.
		/// </summary>
		public static EnumerableValueCoercer<bool> CreateBooleanCoercer(bool defaultValue)
		{
			return new EnumerableValueCoercer<bool>(defaultValue, !defaultValue);
		}
	}
}
