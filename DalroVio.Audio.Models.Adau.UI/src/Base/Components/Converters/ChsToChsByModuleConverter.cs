/*
 * Narrows a channel collection to the channels of one module. Value 0 is the module index and
 * value 1 is the collection. The parameter "source" returns all matches, and any other string
 * returns the first match or null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using AdauBase = DalroVio.Audio.Models.Adau.Base;

using ObservableCollections = DalroVio.Collections.ObjectModel;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  [ValueConversion(typeof(ObservableCollections.SimpleObservableCollection<AdauBase.AdauBasedChannel>), typeof(ObservableCollections.SimpleObservableCollection<AdauBase.AdauBasedChannel>))]
  public class ChsToChsByModuleConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly ChsToChsByModuleConverter _Instance = new ChsToChsByModuleConverter();
    }
    public static ChsToChsByModuleConverter Default { get { return Instancer._Instance; } }
    #endregion

    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Exactly two values are required. Count() on an array returns its length.
      if (values != null && values.Count() == 2)
      {
        if (!(values[0] is int))
          return Binding.DoNothing;
        int moduleIndex = (int)values[0];

        // The as cast gives null for any other collection type, and that null then leaves the
        // target unchanged.
        var each_roomLinkChannels = values[1] as ObservableCollections.SimpleObservableCollection<AdauBase.AdauBasedChannel>;
        string propertyName = (string)parameter;
        if (each_roomLinkChannels != null && propertyName != null)
        {
          switch (propertyName)
          {
            // Returns a deferred query, which runs whenever the target enumerates it. Every
            // channel must have a Module, or the filter throws.
            case "source":
              return each_roomLinkChannels.Where((ch) => ch.Module.Index == moduleIndex);
            // A null parameter skips this switch and leaves the target unchanged.
            default:
              return each_roomLinkChannels.Where((ch) => ch.Module.Index == moduleIndex).FirstOrDefault();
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
