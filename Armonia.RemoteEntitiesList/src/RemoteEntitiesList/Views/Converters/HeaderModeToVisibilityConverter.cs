/*
 * Maps a ShowMode value from the view model to a WPF Visibility, so a header element can show or
 * hide with the current display mode.
 */
using Armonia.RemoteEntitiesList.ViewModels;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Armonia.RemoteEntitiesList.Views.Converters
{
  public class HeaderModeToVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Visible only for ShowMode.ModelAndIp; any other value, including null or a non-ShowMode,
      // collapses.
      return !(value is ShowMode) ? Visibility.Collapsed : ((ShowMode) value != ShowMode.ModelAndIp ? Visibility.Collapsed : (object) Visibility.Visible);
    }

    /// <summary>
    /// Converting a Visibility back to a ShowMode is not supported, so a TwoWay binding through
    /// this converter throws when the target pushes a value back.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
