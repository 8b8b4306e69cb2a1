/*
 * Multiplies a boxed double by a factor taken from the string parameter, defaulting to 0.5, and
 * divides by the same factor on the way back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
	public class FractionaryConverter : IValueConverter
	{
		public static FractionaryConverter Default => Instancer._Instance;

		private static class Instancer
		{
			static Instancer()
			{
			}

			internal static readonly FractionaryConverter _Instance = new FractionaryConverter();
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The parameter must be a string or null and the value a boxed double, since both are
			// cast directly. Parsing uses invariant culture, so "0.25" works under any UI culture:
			// 200 becomes 50, and with no parameter 200 becomes 100.
			if (string.IsNullOrEmpty((string)parameter) || !double.TryParse((string)parameter, NumberStyles.Float, CultureInfo.InvariantCulture, out var mult))
			{
				mult = 0.5;
			}

			return mult * (double)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (string.IsNullOrEmpty((string)parameter) || !double.TryParse((string)parameter, NumberStyles.Float, CultureInfo.InvariantCulture, out var mult))
			{
				mult = 0.5;
			}

			// Inverts Convert with the same factor, for example 50 with parameter "0.25" gives
			// 200.
			return (double)value / mult;
		}
	}
}
