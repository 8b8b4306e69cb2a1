/*
 * Fixes the base converter's element type to IEntity and allows only one instance, exposed as
 * Default and built on first use through the nested holder class.
 */
using DalroVio.Entities;

namespace DalroVio.MVVM.Windows.Converters
{
	public class EntitiesEnumerableToBindableConverter : EnumerableToBindableConverter<IEntity>
	{
		private static class instanceBuilder
		{
			internal static readonly EntitiesEnumerableToBindableConverter DefaultInstance = new EntitiesEnumerableToBindableConverter();
		}

		public static EntitiesEnumerableToBindableConverter Default => instanceBuilder.DefaultInstance;

		private EntitiesEnumerableToBindableConverter()
		{
		}
	}
}
