/*
 * Passes bound values through in both directions unchanged, so a binding can be routed through it
 * without altering data; Default returns one shared instance.
 */
namespace DalroVio.Audio.Models.DSP4.Converters
{
	using System;
	using System.Windows;
	using System.Windows.Data;


	public class DebugConverter : IValueConverter
	{
		public static DebugConverter Default { get { return Instancer._Instance; } }

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// No conversion is done, whatever the target type or parameter.
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// ConvertBack passes values back unchanged; null leaves the source unchanged.
			if (value == null) return Binding.DoNothing;
			return value;
		}

		private static class Instancer
		{
			internal static readonly DebugConverter _Instance = new DebugConverter();
		}
	}
}
