/*
 * Returns the first N items of the collection in the first of exactly three bound values. N is
 * read from the second value, and the third is not read. Any other shape yields Binding.DoNothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
	public class IEnumerableTakeToCountMultiConverter : IMultiValueConverter
	{
		public static IEnumerableTakeToCountMultiConverter Default => Instancer._Instance;

		private static class Instancer
		{
			static Instancer()
			{
			}

			internal static readonly IEnumerableTakeToCountMultiConverter _Instance = new IEnumerableTakeToCountMultiConverter();
		}

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values == null || values.Length != 3)
			{
				return Binding.DoNothing;
			}

			var list = values[0] as IEnumerable<object>;
			// The cast succeeds only for a boxed int, so a long or double count yields DoNothing.
			var countValue = values[1] as int?;

			if (list == null || !countValue.HasValue)
			{
				return Binding.DoNothing;
			}

			// Take is deferred and returns no items for a count of zero or less.
			return list.Take(countValue.Value);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
