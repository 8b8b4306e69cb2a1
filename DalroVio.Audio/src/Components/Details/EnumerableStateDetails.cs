using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;

namespace DalroVio.Audio.Components.Details
{
	/// <summary>
	/// Details of a state that takes one of a set of allowed values; incoming values outside the
	/// set are coerced by the coercer.
	/// </summary>
	public class EnumerableStateDetails<T> : StateDetails<T>
	{
		public EnumerableStateDetails(EnumerableStateDescriptor descriptor, T defaultValue, EnumerableValueCoercer<T> coercer)
			: base(descriptor, defaultValue, coercer) { }

		public EnumerableStateDetails(T defaultValue, EnumerableValueCoercer<T> coercer)
			: base(null, defaultValue, coercer) { }

		/// <summary>
		/// Every value of the enum <typeparamref name="T" /> is allowed; <paramref name="defaultValue" /> is listed first.
		/// </summary>
		public EnumerableStateDetails(T defaultValue)
			: this(defaultValue, new[] { defaultValue }.Concat(Enum.GetValues(typeof(T)).Cast<T>()).ToArray()) { }

		/// <summary>
		/// Only <paramref name="allowedValues" /> are allowed; a value outside them becomes the first one.
		/// </summary>
		public EnumerableStateDetails(T defaultValue, params T[] allowedValues)
			: base(defaultValue, new EnumerableValueCoercer<T>(allowedValues)) { }

		/// <summary>
		/// Only <paramref name="allowedValues" /> are allowed; with <paramref name="firstIsDefault" /> the first of
		/// them is the default, else the type's default value.
		/// </summary>
		public EnumerableStateDetails(bool firstIsDefault, params T[] allowedValues)
			: base(firstIsDefault && allowedValues.Length > 0 ? allowedValues[0] : default, new EnumerableValueCoercer<T>(allowedValues)) { }

		public new EnumerableValueCoercer<T> Coercer => (EnumerableValueCoercer<T>)base.Coercer;

		public IEnumerable<T> AllowedValues => Coercer.AllowedValues;
	}
}
