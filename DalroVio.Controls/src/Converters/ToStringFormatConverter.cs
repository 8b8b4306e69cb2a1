/*
 * Formats any bound value as text, using the converter parameter as a composite format string
 * under the binding's culture; Default exposes one shared instance, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
	[ValueConversion(typeof(object), typeof(string))]
	public class ToStringFormatConverter : IValueConverter
	{
		private static class Instancer
		{
			internal static readonly ToStringFormatConverter _Instance = new ToStringFormatConverter();
		}


		public static ToStringFormatConverter Default
		{
			get
			{
				return Instancer._Instance;
			}
		}


		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var format = parameter as String;

			if (string.IsNullOrEmpty(format) == false)
			{
				// The value fills placeholder {0}; for example the format "Size: {0:N2}" with
				// 1234.5 under en-US gives "Size: 1,234.50".
				return string.Format(culture, format, value);
			}

			// With no format, a null value gives an empty string.
			return value == null ? string.Empty : value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("unable to convert back a formatted text into a proper object");
		}
	}
}
