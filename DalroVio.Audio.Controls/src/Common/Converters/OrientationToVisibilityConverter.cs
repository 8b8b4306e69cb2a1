/*
 * Maps an Orientation to Visibility for binding: Visible when the bound orientation equals the one
 * named by the converter parameter, Collapsed otherwise. Missing or unreadable input leaves the
 * element Visible rather than hiding it. One shared instance is exposed through Default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Converters
{
	[ValueConversion(typeof(Orientation), typeof(Visibility))]
	public class OrientationToVisibilityConverter : IValueConverter
	{

		private static class Instancer
		{
			internal static readonly OrientationToVisibilityConverter _Instance = new OrientationToVisibilityConverter();
		}

		public static OrientationToVisibilityConverter Default => Instancer._Instance;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The parameter is read through ToString, so a string such as Horizontal works as well
			// as an Orientation value.
			if (parameter != null && value != null &&
				value is Orientation &&
				Enum.TryParse<Orientation>(parameter.ToString(), out Orientation result))
			{
				return ((Orientation)value) == result ? Visibility.Visible : Visibility.Collapsed;
			}
			// Fallback when value or parameter is null, value is not an Orientation, or the
			// parameter cannot be parsed.
			return Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back a key to a proper layer mode");
		}
	}
}
