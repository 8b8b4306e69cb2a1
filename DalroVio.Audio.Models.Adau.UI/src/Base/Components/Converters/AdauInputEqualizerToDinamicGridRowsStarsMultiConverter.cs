/*
 * Builds a grid row definition string of star rows for an input equalizer layout. The row count
 * depends on the configuration kind and the conciliated flag. Values are read in this order:
 * config kind, conciliated flag, default row count, then the alternate row count.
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
  public class AdauInputEqualizerToDinamicGridRowsStarsMultiConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly AdauInputEqualizerToDinamicGridRowsStarsMultiConverter _istance = new AdauInputEqualizerToDinamicGridRowsStarsMultiConverter();
    }
    private AdauInputEqualizerToDinamicGridRowsStarsMultiConverter()
    { }
    public static AdauInputEqualizerToDinamicGridRowsStarsMultiConverter Default { get { return Instancer._istance; } }
    #endregion

    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // At least four values are required, and none may be unset. Otherwise the target keeps its
      // current value.
      if (values == null || values.Length < 4 || values.Any((v) => v.Equals(DependencyProperty.UnsetValue)))
        return Binding.DoNothing;

      var kind = (AdauBasedConfig)values[0];
      var consiliated = (bool)values[1];
      var defaultRecipeRows = (int)values[2];
      var adau1Recipe1inRows = (int)values[3];

      // The alternate count replaces the default only for an unconciliated _1In_2Out
      // configuration. Every other case keeps values[2].
      var recipeRows = defaultRecipeRows;
      if (kind == AdauBasedConfig._1In_2Out && !consiliated)
        recipeRows = adau1Recipe1inRows;

      // One star is emitted per row, joined by commas. For example, 3 rows give "*,*,*" and 0 rows
      // give an empty string.
      return string.Join(",", Enumerable.Repeat('*', recipeRows).ToArray());
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
