/*
 * Shows a mono sub element only when route 2, scheme 3 and activity 2 occur together. Values are
 * read in this order: route, scheme, activity, config kind, conciliated flag.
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
  public class InputsOutputsToMonoSubVisibilityMultiConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly InputsOutputsToMonoSubVisibilityMultiConverter _instance = new InputsOutputsToMonoSubVisibilityMultiConverter();
    }
    private InputsOutputsToMonoSubVisibilityMultiConverter()
    { }
    public static InputsOutputsToMonoSubVisibilityMultiConverter Default { get { return Instancer._instance; } }
    #endregion

    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Five values are required, and none may be null or unset. Otherwise the target keeps its
      // current visibility.
      if (values == null || values.Length < 5 || values.Any((v) => v == null || v.Equals(DependencyProperty.UnsetValue)))
        return Binding.DoNothing;

      int route = (int)values[0];
      int scheme = (int)values[1];
      int activity = (int)values[2];
      var kind = (AdauBasedConfig)values[3];
      var consiliated = (bool)values[4];

      // An unconciliated _1In_2Out configuration hides the element whatever the route, scheme and
      // activity are.
      if (kind == AdauBasedConfig._1In_2Out && !consiliated)
        return Visibility.Hidden;

      // Hidden keeps the layout space. For example, route 2, scheme 3 and activity 1 still hides
      // the element, because all three values must match.
      return (route == 2 && scheme == 3 && activity == 2) ? Visibility.Visible : Visibility.Hidden;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
