/*
 * Base for typed coercers that also exposes an untyped entry point. It offers an identity default
 * and a factory that wraps a delegate as a coercer.
 */
using System;
using DalroVio.Extensions;

namespace DalroVio.Generic
{
    public abstract class ValueCoercer<T> : IValueCoercer<T>, IValueCoercer
	{
		public abstract T Coerce(T value, object parameter);
        public static ValueCoercer<T> Default => Instancer._Instance;
		public static ValueCoercer<T> Create(Func<T, object, T> callback) => new CustomCoercer(callback);
		
		object IValueCoercer.Coerce(object value, object parameter)
		{
			// Because && binds tighter than ||, null passes only when T accepts null. Any other
			// value that is not a T throws InvalidOperationException.
			if (value is T || value == null && typeof(T).AcceptsNullAsValidValue())
				return Coerce((T)value, parameter);

			throw new InvalidOperationException("Unable to coerce value " + value);
		}

		private sealed class CustomCoercer : ValueCoercer<T>
		{
			private readonly Func<T, object, T> m_Callback;

			public CustomCoercer(Func<T, object, T> callback)
			{
				m_Callback = callback;
			}

			public override T Coerce(T value, object parameter)
			{
				return m_Callback(value, parameter);
			}
		}

		private class DefaultValueCoercer : ValueCoercer<T>
		{
			public override T Coerce(T value, object parameter)
			{
				return value;
			}
		}
		/// <summary>
		/// The nested static class creates the identity coercer once per T, the first time Default
		/// is read.
		/// </summary>
		static class Instancer
		{
			internal static readonly ValueCoercer<T> _Instance;

			static Instancer()
			{
				_Instance = new DefaultValueCoercer();
			}
		}
	}
}
