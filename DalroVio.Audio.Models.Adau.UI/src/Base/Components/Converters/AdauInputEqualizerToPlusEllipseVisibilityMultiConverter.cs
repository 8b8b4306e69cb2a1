/*
 * Decides whether a plus ellipse in the input equalizer view is shown. The decision uses the
 * config kind, the conciliated flag and the counts of completed inputs and outputs, in that value
 * order.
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
  public class AdauInputEqualizerToPlusEllipseVisibilityMultiConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly AdauInputEqualizerToPlusEllipseVisibilityMultiConverter _istance = new AdauInputEqualizerToPlusEllipseVisibilityMultiConverter();
    }
    private AdauInputEqualizerToPlusEllipseVisibilityMultiConverter()
    { }
    public static AdauInputEqualizerToPlusEllipseVisibilityMultiConverter Default { get { return Instancer._istance; } }
    #endregion

    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Four values are required, and none may be unset. Otherwise the target keeps its current
      // visibility.
      if (values == null || values.Length < 4 || values.Any((v) => v.Equals(DependencyProperty.UnsetValue)))
        return Binding.DoNothing;

      var kind = (AdauBasedConfig)values[0];
      var consiliated = (bool)values[1];

      var inputsCompleted = (int)values[2];
      var outputsCompleted = (int)values[3];

      // An unconciliated _1In_2Out configuration collapses the ellipse and removes it from layout,
      // whatever the counts are.
      if (kind == AdauBasedConfig._1In_2Out && !consiliated)
        return Visibility.Collapsed;

      // Otherwise the ellipse is visible only for exactly 2 inputs and 3 outputs. Other counts,
      // such as 2 and 2, hide it but keep its layout space.
      return (inputsCompleted == 2 && outputsCompleted == 3) ? Visibility.Visible : Visibility.Hidden;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
