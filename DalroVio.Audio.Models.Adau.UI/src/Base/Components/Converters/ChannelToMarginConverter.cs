/*
 * Turns an integer into a margin. The value 3 gets 23 units above and below, and every other value
 * gets no margin.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Base = DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  [ValueConversion(typeof(Int32), typeof(Thickness))]
  public class ChannelToMarginConverter : IValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly ChannelToMarginConverter _Instance = new ChannelToMarginConverter();
    }
    public static ChannelToMarginConverter Default { get { return Instancer._Instance; } }
    #endregion

    #region IValueConverter Membri di

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // The cast needs a boxed int, so other types throw. Null falls through to the zero margin.
      if (value != null && ((int)value) == 3)
        return new Thickness(0, 23, 0, 23);

      return new Thickness(0);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
    }

    #endregion
  }
}
