/*
 * Narrows input equalizers to those of one module. Value 0 is the module index and value 1 is any
 * sequence of equalizers. The parameter "source" returns all matches, and any other string returns
 * the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using Base = DalroVio.Audio.Models.Adau.Base;
using EQModels = DalroVio.Audio.Models.Adau.Base;

using ObservableCollections = DalroVio.Collections.ObjectModel;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  [ValueConversion(typeof(ObservableCollections.SimpleObservableCollection<EQModels.AdauBasedInputEqualizer>), typeof(ObservableCollections.SimpleObservableCollection<EQModels.AdauBasedInputEqualizer>))]
  public class EqsToEqsByModuleConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly EqsToEqsByModuleConverter _Instance = new EqsToEqsByModuleConverter();
    }
    public static EqsToEqsByModuleConverter Default { get { return Instancer._Instance; } }
    #endregion

    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Any IEnumerable of equalizers is accepted, not only the observable collection type. Any
      // other shape or count leaves the target unchanged.
      if (values != null && values.Length == 2 && values[0] is int && values[1] is IEnumerable<EQModels.AdauBasedInputEqualizer>)
      {
        int moduleIndex = (int)values[0];
        var each_roomInEqs = (IEnumerable<EQModels.AdauBasedInputEqualizer>)values[1];
        // A non-string parameter throws on this cast. A null parameter leaves the target
        // unchanged.
        string propertyName = (string)parameter;
        if (propertyName != null)
        {
          switch (propertyName)
          {
            case "source":
              // The query is deferred and runs when the target enumerates it. Each equalizer's
              // Module must be set, or the filter throws.
              return each_roomInEqs.Where((eq) => eq.Module.Index == moduleIndex);
            default:
              // FirstOrDefault returns null when no equalizer belongs to the module.
              return each_roomInEqs.Where((eq) => eq.Module.Index == moduleIndex).FirstOrDefault();
          }
        }
      }
      return Binding.DoNothing;
    }

    public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException("Cannot convert back a module index to a eqs list");
    }

    #endregion
  }
}
