namespace DalroVio.Controls.Converters
{
  using System;
  using System.Globalization;
  using System.Windows.Data;

  /// <summary>
  /// Class BooleanOrToBrushMultiConverter.
  /// </summary>
  public class BooleanOrToBrushMultiConverter : IMultiValueConverter
  {
    /// <summary>
    /// Default
    /// </summary>
    public static BooleanOrToBrushMultiConverter Default { get { return Instancer._Instance; } }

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
      // The OR uses no parameter; the parameter only chooses the brushes in
      // BooleanToBrushConverter.
      var converted = BooleanOrMultiConverter.Default.Convert(values, targetType, null, culture);
      // DoNothing from the OR leaves the target unchanged.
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
      /// A common instance of <see cref="BooleanOrToBrushMultiConverter"/>
      /// </summary>
      internal static readonly BooleanOrToBrushMultiConverter _Instance = new BooleanOrToBrushMultiConverter();
    }
  }
}
