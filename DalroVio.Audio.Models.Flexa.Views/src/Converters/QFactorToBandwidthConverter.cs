/*
 * Converts between a Q factor and a bandwidth value by taking the reciprocal, which works the same
 * in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
	[ValueConversion(typeof(double), typeof(double))]
	public class QFactorToBandwidthConverter : IValueConverter
	{
		public static QFactorToBandwidthConverter Default => Instancer._Instance;

		private QFactorToBandwidthConverter()
		{ }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double q;
			if (value is double)
				q = (double) value;
			else
				return Binding.DoNothing;
			

			// A Q of 2 gives 0.5, and 0.5 converts back to 2; a Q of 0 gives positive infinity
			// under double division.
			return (1 / q);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
            double bv;
		    if (value is double)
            bv = (double)value;
			else
			return Binding.DoNothing;

		    return (1 / bv);
		}

		private static class Instancer
		{
			internal static readonly QFactorToBandwidthConverter _Instance = new QFactorToBandwidthConverter();
		}
	}
}
