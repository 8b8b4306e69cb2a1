/*
 * Enumerable state details for comparable values, built only with a threshold coercer, whose
 * allowed values it exposes.
 */
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Generic;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Components.Details
{
	public class ThresholdStateDetails<T> : EnumerableStateDetails<T> where T : IComparable
	{
		public IEnumerable<T> AllowedValues => Coercer.AllowedValues;
		public new EnumerableValueCoercer<T> Coercer => base.Coercer;

		public ThresholdStateDetails(EnumerableStateDescriptor descriptor, T defaultValue, ThresholdValueCoercer<T> coercer) : base(descriptor, defaultValue, coercer)
		{
			// The result of Coerce is discarded, so this call only runs the coercer against the
			// default; the stored default stays as given.
			coercer.Coerce(defaultValue);
		}

		public ThresholdStateDetails(T defaultValue, ThresholdValueCoercer<T> coercer) : base(defaultValue, coercer)
		{
			coercer.Coerce(defaultValue);
		}
	}
}
