/*
 * Turns a bound value into display text for a WPF binding, using the converter parameter as a
 * composite format when it is a string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Charting.PieChart.Util
{
	[ValueConversion(typeof(object), typeof(string))]
	public class FormattingConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The parameter is a composite format. For example, "{0:N2}" with 1234.5 gives
			// "1,234.50" under en-US.
			var format = parameter as string;

			if (format != null)
			{
				// The value fills placeholder {0} and is formatted with the binding's culture.
				return string.Format(culture, format, value);
			}

			// With no string parameter, a null value gives an empty string rather than null.
			return value != null ? value.ToString() : string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
