/*
 * Maps a boolean alarm state to a WPF brush. The converter parameter must be a brush array: false
 * picks index 0 and true picks index 1. Any other value or parameter gives red.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Common.Windows.Converters
{
	/// <summary>
	/// Usage:
	/// AlarmStatusToBrushConverter.Default.Convert(value, null, new[] { Brushes.White, Brushes.Yellow }, null); // White for false, Yellow for true
	/// </summary>
	[ValueConversion(typeof(bool), typeof(Brush), ParameterType = typeof(Brush[]))]
	public class AlarmStatusToBrushConverter : IValueConverter
	{
		public static AlarmStatusToBrushConverter Default => Instancer._Instance;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is bool boolVal && parameter is Brush[] brushes)
			{
				// The array needs at least two entries. For example, with new[] { White, Yellow },
				// true gives index 1, which is Yellow.
				int index = boolVal ? 1 : 0;
				return brushes[index];
			}
			return Brushes.Red;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back from Brush to Channel");
		}

		static class Instancer
		{
			internal static readonly AlarmStatusToBrushConverter _Instance = new AlarmStatusToBrushConverter();
		}
	}
}
