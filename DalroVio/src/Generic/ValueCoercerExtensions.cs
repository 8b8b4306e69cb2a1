namespace DalroVio.Generic
{
	public static class ValueCoercerExtensions
	{
		/// <summary>
		/// Coerces a value with no parameter.
		/// </summary>
		public static T Coerce<T>(this IValueCoercer<T> coercer, T value)
		{
			return coercer.Coerce(value, null);
		}
	}
}
