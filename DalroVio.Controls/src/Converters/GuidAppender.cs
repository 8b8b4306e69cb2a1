/*
 * Converts a Guid into text with a suffix appended; Default exposes one shared instance, and
 * converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
	public class GuidAppender : IValueConverter
	{
		private static class Instancer
		{
			internal static readonly GuidAppender _Instance = new GuidAppender();
		}

		public static GuidAppender Default
		{
			get
			{
				return Instancer._Instance;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Guid plus string concatenates the Guid's default text with the parameter; a null
			// parameter leaves just the Guid text.
			return (Guid)value + (String)parameter;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
