/*
 * Picks the brush for a preset entry from two flags. If the first value is true, the result is a
 * bright green brush (0,255,0). Otherwise, if the second value is true, it is a darker green
 * (0,128,0). Otherwise the third value is passed through unchanged.
 */
namespace DalroVio.Audio.Features.PresetManagement.Converters
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Media;

	public class ActivePresetToBrushConverter
		: IMultiValueConverter
	{
		#region Fields

		/// <summary>
		/// One shared instance; the nested class creates it the first time Default is read.
		/// </summary>
		public static ActivePresetToBrushConverter Default => Instancer._Instance;

		#endregion

		#region Nested Types

		private static class Instancer
		{
			#region Fields

			internal static readonly ActivePresetToBrushConverter _Instance = new ActivePresetToBrushConverter();

			#endregion
		}

		#endregion

		#region Methods

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Null and UnsetValue skip a flag, but any other non-bool value throws on the cast;
			// when the first flag is true, only values[0] is read.
			if (values[0] != null && !Equals(values[0], DependencyProperty.UnsetValue) && (bool)values[0])
			{
				return new SolidColorBrush(Color.FromRgb(0x00, 0xFF, 0x00));
			}
			else if (values[1] != null && !Equals(values[1], DependencyProperty.UnsetValue) && (bool)values[1])
			{
				return new SolidColorBrush(Color.FromRgb(0x00, 0x80, 0x00));
			}
			else
			{
				// Needs at least three values to reach here.
				return values[2];
			}
		}

		/// <summary>
		/// The binding is one-way: nothing is converted back.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}

		#endregion
	}
}
