/*
 * Turns a channel into its display label. The label is normally the one-based global index, with a
 * special "3-4" label for one module layout.
 */
using System;
using System.Windows;
using System.Windows.Data;
using AdauBase = DalroVio.Audio.Models.Adau.Base;

using Collections = DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Models.Windows;
using DalroVio.MVVM.Windows.Converters;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  [ValueConversion(typeof(AdauBase.AdauBasedChannel), typeof(String))]
  public class ChannelToIdConverter : IValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly ChannelToIdConverter _Instance = new ChannelToIdConverter();
    }
    public static ChannelToIdConverter Default { get { return Instancer._Instance; } }
    #endregion

    #region IValueConverter Membri di

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value != null && value is AdauBase.AdauBasedChannel)
      {
        var output = (AdauBase.AdauBasedChannel)value;
        // The third channel, global index 2, is labelled "3-4" when its module has three channels
        // and one input equalizer. A null module skips this test.
        if (output.GlobalIndex == 2 && output.Module != null && output.Module.Channels.Count == 3 && output.Module.InputEqualizers.Count == 1)
          return "3-4";

        // Otherwise the label is one-based. For example, global index 0 shows "1" and global index
        // 3 shows "4".
        return (output.GlobalIndex + 1).ToString();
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
