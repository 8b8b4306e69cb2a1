using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Armonia.Workspace.Converters
{
	/// <summary>
	/// Shows an element when the value's text equals one of the parameter's options, separated by '|'
	/// (the views' "ARS_Equal_2_Vis", e.g. ConverterParameter=' XX2 | X12').
	/// </summary>
	public class EqualsAnyToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var text = value?.ToString()?.Trim();
			var options = (parameter as string ?? string.Empty).Split('|').Select(x => x.Trim());
			return options.Contains(text) ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
