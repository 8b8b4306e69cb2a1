namespace DalroVio.Controls.Converters
{
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  /// <summary>
  /// Class BooleanAndToVisibilityMultiConverter.
  /// </summary>
  public class BooleanAndToVisibilityMultiConverter : BooleanAndMultiConverter
  {

    /// <summary>
    /// ToVisibility
    /// </summary>
    public static BooleanAndToVisibilityMultiConverter ToVisibility { get { return Instancer._Instance; } }

    /// <summary>
    /// Converts the specified values.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>System.Object.</returns>
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // By default, false maps to Hidden, which keeps the element's layout space; pass
      // Visibility.Collapsed as the parameter to free it.
      var fallbackVisibility = Visibility.Hidden;
      if (parameter is Visibility)
        fallbackVisibility = (Visibility)parameter;

      // The base class ignores the parameter, so a Visibility parameter does not affect the
      // boolean result.
      var converted = base.Convert(values, targetType, parameter, culture);
      if (!(converted is bool))
        return Binding.DoNothing;

      return ((bool)converted) ? Visibility.Visible : fallbackVisibility;
    }

    /// <summary>
    /// Static instancer
    /// </summary>
    static class Instancer
    {
      /// <summary>
      /// A common instance of <see cref="BooleanAndToVisibilityMultiConverter"/>
      /// </summary>
      internal static readonly BooleanAndToVisibilityMultiConverter _Instance = new BooleanAndToVisibilityMultiConverter();
    }
  }
}
