/*
 * Remaps an equalizer row index for grid placement. The shared ToRowIndex and ToRowSpan instances
 * run the same mapping and differ only in which number they return. Values are read in this order:
 * row index, config kind, conciliated flag. In an unconciliated _1In_2Out configuration, row 0
 * spans two rows and row 1 moves to row 2. Any other configuration passes the index through with a
 * span of 1.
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
  public class AdauInputEqualizerToRowIndexMultiConverter : IMultiValueConverter
  {
    #region singleton
    private static class Instancer
    {
      internal static readonly AdauInputEqualizerToRowIndexMultiConverter _ToRowIndex = new AdauInputEqualizerToRowIndexMultiConverter(ResultType.ToRowIndex);
      internal static readonly AdauInputEqualizerToRowIndexMultiConverter _ToRowSpan = new AdauInputEqualizerToRowIndexMultiConverter(ResultType.ToRowSpan);

    }
    public static AdauInputEqualizerToRowIndexMultiConverter ToRowIndex { get { return Instancer._ToRowIndex; } }
    public static AdauInputEqualizerToRowIndexMultiConverter ToRowSpan { get { return Instancer._ToRowSpan; } }
    #endregion

    enum ResultType { ToRowIndex, ToRowSpan }

    /// <summary>
    /// Set once at construction. The parameterless constructor leaves it at ToRowIndex, the enum
    /// default.
    /// </summary>
    ResultType m_resultType;
    private AdauInputEqualizerToRowIndexMultiConverter(ResultType resultType)
    { m_resultType = resultType; }
    private AdauInputEqualizerToRowIndexMultiConverter()
    { }


    #region IMultiValueConverter Membri di

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Three values are required, and none may be unset. Otherwise the target is left unchanged.
      if (values == null || values.Length < 3 || values.Any((v) => v.Equals(DependencyProperty.UnsetValue)))
        return Binding.DoNothing;

      int rowIndex = (int)values[0];
      int rowSpan = 1;

      var kind = (AdauBasedConfig)values[1];
      var consiliated = (bool)values[2];

      if (kind == AdauBasedConfig._1In_2Out && !consiliated)
      {
        // For example, index 0 gives index 0 with span 2, and index 1 gives index 2 with span 1.
        // Any other index throws, so this layout accepts only two equalizer rows.
        if (rowIndex == 0)
          rowSpan = 2;
        else if (rowIndex == 1)
          rowIndex = 2;
        else
          throw new ArgumentOutOfRangeException();
      }

      if (m_resultType == ResultType.ToRowIndex)
        return rowIndex;
      else if (m_resultType == ResultType.ToRowSpan)
        return rowSpan;


      // Reached only when the mode is neither enum member.
      return Binding.DoNothing;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
