/*
 * Chooses a visibility from a scheme, two flags and two candidate visibilities supplied by the
 * binding. Values are read in this order: scheme, conciliated, zen, normal visibility, zen
 * visibility, config kind.
 */
using System;
using System.Windows;
using System.Windows.Data;

using EQModels = DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  public class InputConfigToVisibilityMultiConvert : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly InputConfigToVisibilityMultiConvert _Instance = new InputConfigToVisibilityMultiConvert();
    }
    public static InputConfigToVisibilityMultiConvert Default { get { return Instancer._Instance; } }
    #endregion

    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (values == null || values.Length < 6)
        return Binding.DoNothing;

      // Only the first six values are checked. A null or unset value among them stops the update
      // before any cast runs.
      for (int i = 0; i < 6; i++)
        if (values[i] == null || values[i] == DependencyProperty.UnsetValue)
          return Binding.DoNothing;

      int scheme = (int)values[0];
      bool consiliated = (bool)values[1];
      bool zen = (bool)values[2];
      Visibility normaVisibilityObj = (Visibility)values[3];
      Visibility zenVisibilityObj = (Visibility)values[4];
      var kind = (AdauBasedConfig)values[5];

      // An unconciliated _1In_2Out configuration always shows the element, ignoring both
      // candidates.
      if (kind == AdauBasedConfig._1In_2Out && !consiliated)
        return Visibility.Visible;

      // Scheme 0 without conciliation, or scheme 1 with conciliation, uses the normal visibility.
      if ((scheme == 0 && !consiliated) || (scheme == 1 && consiliated))
        return normaVisibilityObj;

      // A conciliated state with zen off takes the zen candidate, for example scheme 2 conciliated
      // with zen false. Every other case falls back to normal.
      if (consiliated && !zen)
        return zenVisibilityObj;

      return normaVisibilityObj;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
