/*
 * Returns the row span for an input equalizer path. An unconciliated _1In_2Out configuration gets
 * 2, and every other case gets 4. Values are read in this order: config kind, then conciliated
 * flag. Any further values are ignored.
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
  public class AdauInputEqualizerToPathRowSpanMultiConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly AdauInputEqualizerToPathRowSpanMultiConverter _istance = new AdauInputEqualizerToPathRowSpanMultiConverter();
    }
    private AdauInputEqualizerToPathRowSpanMultiConverter()
    { }
    public static AdauInputEqualizerToPathRowSpanMultiConverter Default { get { return Instancer._istance; } }
    #endregion

    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // At least two values are required, and none may be unset. Otherwise the binding leaves the
      // target unchanged.
      if (values == null || values.Length < 2 || values.Any((v) => v.Equals(DependencyProperty.UnsetValue)))
        return Binding.DoNothing;

      var kind = (AdauBasedConfig)values[0];
      var consiliated = (bool)values[1];

      // The span is halved only when both conditions hold. A conciliated _1In_2Out configuration
      // still gets 4, like every other kind.
      if (kind == AdauBasedConfig._1In_2Out && !consiliated)
        return 2;

      return 4;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
