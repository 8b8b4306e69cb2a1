/*
 * Picks a star height for an input equalizer grid row. An unconciliated _1In_2Out configuration
 * gets three quarters, and every other case gets one quarter. Values are read in this order:
 * config kind, then conciliated flag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using DalroVio.Graphics;
using EQModels = DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  public class AdauInputEqualizerToRowDefinitionHeightMultiConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly AdauInputEqualizerToRowDefinitionHeightMultiConverter _istance = new AdauInputEqualizerToRowDefinitionHeightMultiConverter();
    }
    private AdauInputEqualizerToRowDefinitionHeightMultiConverter()
    { }
    public static AdauInputEqualizerToRowDefinitionHeightMultiConverter Default { get { return Instancer._istance; } }
    #endregion

    /// <summary>
    /// One quarter of the star space is used for every case except the unconciliated _1In_2Out one.
    /// GridLength is a struct, so each return hands out a copy.
    /// </summary>
    private static GridLength DefaultHeight = new GridLength(0.25, GridUnitType.Star);
    /// <summary>
    /// Three quarters of the star space. Placed beside a 0.25 star row, a 0.75 row takes three
    /// times the height.
    /// </summary>
    private static GridLength _2In_2Out_1OutHeight = new GridLength(0.75, GridUnitType.Star);
    
    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // At least two values are required, and none may be unset. Otherwise the binding leaves the
      // row height unchanged.
      if (values == null || values.Length < 2 || values.Any((v) => v.Equals(DependencyProperty.UnsetValue)))
        return Binding.DoNothing;

      var kind = (AdauBasedConfig)values[0];
      var consiliated = (bool)values[1];

      if (kind == AdauBasedConfig._1In_2Out && !consiliated)
        return _2In_2Out_1OutHeight;

      return DefaultHeight;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
