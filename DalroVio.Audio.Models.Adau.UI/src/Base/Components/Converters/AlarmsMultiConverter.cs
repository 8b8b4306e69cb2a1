/*
 * Produces the alarm text for a link. The text starts empty and, while it stays empty, is replaced
 * by the second bound value. Both members are virtual, so a subclass can supply its own
 * conversion.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using DalroVio.Entities;
using DalroVio.Windows;
using Adau = DalroVio.Audio.Models.Adau;

using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  public class AlarmsMultiConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly AlarmsMultiConverter _Instance = new AlarmsMultiConverter();
    }
    public static AlarmsMultiConverter Default { get { return Instancer._Instance; } }
    #endregion

    #region IMultiValueConverter Membri di

    public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // UnsetValue is a single shared instance, so a reference comparison finds it. Any unset
      // value, or a null array, leaves the target unchanged.
      if (values != null && !values.Any((v) => v == DependencyProperty.UnsetValue))
      {
        string toRet = String.Empty;
        // values[0] must be a boxed LinkState. Any other type throws on this cast.
        if (((LinkState)values[0]) != LinkState.Active)
        {
          for (int i = 0; i < (int)values[6]; i++)
          {
          }
        }

        // The fallback is values[1], which must be a string or null.
        if (toRet == String.Empty)
          toRet = (string)values[1];
        return toRet;
      }
      return Binding.DoNothing;
    }

    public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}
