/*
 * Shifts a zero-based uint id to a one-based display number, for example 0 to 1, and subtracts one
 * on the way back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
	[ValueConversion(typeof(uint), typeof(uint))]
	public class IdToNumberConverter : IValueConverter
	{
		public static IdToNumberConverter Default => Instancer._Instance;

		private static class Instancer
		{
			static Instancer()
			{
			}

			internal static readonly IdToNumberConverter _Instance = new IdToNumberConverter();
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value must be a boxed uint, and the result is also a uint.
			return (uint)value + 1;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (uint)value - 1;
		}
	}
}
