/*
 * Compares a preset number taken from a name against the active preset index, and returns a match
 * result for a multi-binding. Default hands out one shared instance, which is held by the nested
 * holder class.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  public class ActivePresetToVisualizationConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly ActivePresetToVisualizationConverter _Instance = new ActivePresetToVisualizationConverter();
    }
    public static ActivePresetToVisualizationConverter Default => Instancer._Instance;
    #endregion
    public object Convert(
          object[] value,
          Type targetType,
          object parameter,
          System.Globalization.CultureInfo culture)
    {
      // The update is dropped when there is no value array, when the first value is not a
      // non-empty string, or when the active index is still unset.
      if (value == null || !(value[0] is string) || (string)value[0] == string.Empty || value[1] == DependencyProperty.UnsetValue)
        return Binding.DoNothing;


      // The converter parameter is stripped from the name and the rest is parsed. For example,
      // "Preset3" with the parameter "Preset" gives 3, and a non-numeric remainder throws.
      short targetedPresetIndex = System.Convert.ToInt16(((string)value[0]).Replace((string)parameter, string.Empty));
      int currentPresetIndex = (int)value[1];

      if (targetedPresetIndex == currentPresetIndex)
      {
        // When four values are bound, values 2 and 3 are returned for a match and a mismatch.
        // Otherwise a plain boolean is returned.
        if (value.Length == 4)
          return value[2];

        return true;
      }
      else
      {
        if (value.Length == 4)
          return value[3];

        return false;
      }
    }

    public object[] ConvertBack(
        object value,
        Type[] targetType,
        object parameter,
        System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
    }
  }
}
