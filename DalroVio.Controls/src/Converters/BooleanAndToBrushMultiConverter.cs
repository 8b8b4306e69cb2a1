namespace DalroVio.Controls.Converters
{
  using System;
  using System.Globalization;
  using System.Windows.Data;

  /// <summary>
  /// Class BooleanAndToBrushMultiConverter.
  /// </summary>
  public class BooleanAndToBrushMultiConverter : IMultiValueConverter
  {
    /// <summary>
    /// Default
    /// </summary>
    public static BooleanAndToBrushMultiConverter Default { get { return Instancer._Instance; } }

    /// <summary>
    /// Converts the specified values.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>System.Object.</returns>
    public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // The parameter is not used for the AND; it is passed on to BooleanToBrushConverter to pick
      // the brushes.
      var converted = BooleanAndMultiConverter.Default.Convert(values, targetType, null, culture);
      // DoNothing from the AND, when there is no input or every input is unset, leaves the target
      // unchanged.
      if (!(converted is bool))
        return Binding.DoNothing;

      return BooleanToBrushConverter.Default.Convert(converted, targetType, parameter, culture);
    }
    
    /// <summary>
    /// Converts the back.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetTypes">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>System.Object.</returns>
    /// <exception cref="System.NotImplementedException"></exception>
    public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Static instancer
    /// </summary>
    static class Instancer
    {
      /// <summary>
      /// A common instance of <see cref="BooleanAndToBrushMultiConverter"/>
      /// </summary>
      internal static readonly BooleanAndToBrushMultiConverter _Instance = new BooleanAndToBrushMultiConverter();
    }
  }
}
