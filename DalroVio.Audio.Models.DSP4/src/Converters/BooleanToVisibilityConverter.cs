/*
 * Maps a boolean to a WPF Visibility, inverted unless told otherwise, and maps it back again;
 * Default returns one shared instance.
 */
namespace DalroVio.Audio.Models.DSP4.Converters
{
	using System;
	using System.Windows;
	using System.Windows.Data;


	internal class BooleanToVisibilityConverter : IValueConverter
	{
		public static BooleanToVisibilityConverter Default { get { return Instancer._Instance; } }

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null) return Binding.DoNothing;

			// The parameter "notboolean", in any letter case, keeps the plain sense (true is
			// Visible). Otherwise true gives Hidden, which still reserves layout space.
			if (parameter != null && parameter.ToString().ToLower().Equals("notboolean")) return (bool)value ? Visibility.Visible : Visibility.Hidden;
			return (bool)value ? Visibility.Hidden : Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			bool? b = value as bool?;
			// Only true maps back to false; false or any non-bool value gives true.
			if (value == null) return Binding.DoNothing;
			else if (b == true) return false;
			return true;
		}

		private static class Instancer
		{
			internal static readonly BooleanToVisibilityConverter _Instance = new BooleanToVisibilityConverter();
		}
	}
}
