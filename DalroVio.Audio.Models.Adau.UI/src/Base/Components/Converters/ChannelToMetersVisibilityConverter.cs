/*
 * Shows meters only when the bound value is an AdauBasedChannelMeter. Anything else, including
 * null, hides them and keeps their layout space.
 */
using System;
using System.Windows;
using System.Windows.Data;

using AdauBase = DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  public class ChannelToMetersVisibilityConverter : IValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly ChannelToMetersVisibilityConverter _Instance = new ChannelToMetersVisibilityConverter();
    }
    public static ChannelToMetersVisibilityConverter Default { get { return Instancer._Instance; } }
    #endregion

    #region IValueConverter Membri di

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // The is test returns false for null, so null needs no separate check.
      return value is AdauBase.AdauBasedChannelMeter ? Visibility.Visible : Visibility.Hidden;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException("Cannot convert back a meters visibility to a channel instance");
    }

    #endregion
  }
}
