/*
 * Picks the output channel collection used as the source of an output list, and reorders a copy
 * for scheme 2. Values are read in this order: channels at index 0, scheme at index 2, config kind
 * at index 3, and conciliated flag at index 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Models.Adau.Base.Components.Comparers;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  public class AdauModuleToOutputChannelSourceSchemeMultiConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly AdauModuleToOutputChannelSourceSchemeMultiConverter _instance = new AdauModuleToOutputChannelSourceSchemeMultiConverter();
    }

    private AdauModuleToOutputChannelSourceSchemeMultiConverter()
    { }

    public static AdauModuleToOutputChannelSourceSchemeMultiConverter Default { get { return Instancer._instance; } }
    #endregion

    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Five values are required, and none may be null or unset. Otherwise the target keeps its
      // current source.
      if (values == null || values.Length < 5 || values.Any((v) => v == null || v.Equals(DependencyProperty.UnsetValue)))
        return Binding.DoNothing;

      var conciliated = (int)values[1];
      var scheme = (int)values[2];
      var adauBasedConfig = (AdauBasedConfig)values[3];
      var isConsiliated = (bool)values[4];

      // An unconciliated _1In_2Out configuration gets the channel collection back unchanged,
      // whatever the scheme is.
      if (adauBasedConfig == AdauBasedConfig._1In_2Out && !isConsiliated)
        return values[0];

      if (scheme == 2) //Width conciliations we need to reverse the source
      {
        // ToList copies the channels, so sorting never reorders the bound collection itself.
        var outs = ((IEnumerable<AdauBasedChannel>)values[0]).ToList();
        // _4In_8Out keeps its original order in the copy. Other configurations are sorted with
        // OutChComparer.Default.
        if (adauBasedConfig != AdauBasedConfig._4In_8Out)
          outs.Sort(OutChComparer.Default);

        return outs;
      }
      // Any scheme other than 2 returns the original collection object unchanged.
      return values[0];
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }


    #endregion
  }
}
