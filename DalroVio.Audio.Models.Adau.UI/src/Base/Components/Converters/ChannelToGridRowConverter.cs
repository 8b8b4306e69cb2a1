/*
 * Maps a channel's global index to a grid row. Channels are placed two rows apart, and the rows of
 * the second and third channels are swapped.
 */
using System;
using System.Windows;
using System.Windows.Data;

using AdauBase = DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  [ValueConversion(typeof(AdauBase.AdauBasedChannel), typeof(int))]
  public class ChannelToGridRowConverter : IValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly ChannelToGridRowConverter _Instance = new ChannelToGridRowConverter();
    }
    public static ChannelToGridRowConverter Default { get { return Instancer._Instance; } }
    #endregion

    #region IValueConverter Membri di

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value != null && value is AdauBase.AdauBasedChannel)
      {
        var index = ((AdauBase.AdauBasedChannel)value).GlobalIndex;

        // Indexes 1 and 2 trade places. Every other index keeps its position.
        switch (index)
        {
          case 1: index = 2; break; //Switch row for InputChannel 3-4
          case 2: index = 1; break; //Switch row for InputChannel 3-4
        }
        // Doubling leaves a spare row between channels. Indexes 0, 1, 2 and 3 give rows 0, 4, 2
        // and 6.
        return index * 2;
      }
      return Binding.DoNothing;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
    }

    #endregion
  }
}
