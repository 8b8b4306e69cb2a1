/*
 * Turns an input equalizer into the 1-based number string shown in bindings, using one shared
 * instance. Any other value leaves the target unchanged, and converting back always throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

using EQModels = DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.UI.Base.Components.Converters
{
  /// <summary>
  /// Equalizer label shown to the user, numbered from 1.
  /// </summary>
  [ValueConversion(typeof(EQModels.AdauBasedInputEqualizer), typeof(string))]
  public class EqualizerToIdConverter : IValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly EqualizerToIdConverter _Instance = new EqualizerToIdConverter();
    }
    /// <summary>
    /// Every binding gets the same instance, held by the nested Instancer class, so the converter
    /// keeps no per-binding state.
    /// </summary>
    public static EqualizerToIdConverter Default { get { return Instancer._Instance; } }
    #endregion

    #region IValueConverter Membri di

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value != null && value is EQModels.AdauBasedInputEqualizer)
      {
        var output = (EQModels.AdauBasedInputEqualizer)value;
        // The cast reads GlobalIndex through the Equalizer base type. An index of 0 shows "1".
        return (output.GlobalIndex + 1).ToString();
      }
      // A null or a value of another type ends here, so the bound text keeps its current value.
      return Binding.DoNothing;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A binding that writes back to its source reaches this throw, so this converter suits only
      // one-way bindings.
      throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
    }

    #endregion
  }
}
