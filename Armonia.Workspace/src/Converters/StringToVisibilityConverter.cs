using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Armonia.Workspace.Converters
{
	/// <summary>
	/// Shows an element for a text that is not empty (the views' "Str2VisConverter").
	/// </summary>
	public class StringToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
