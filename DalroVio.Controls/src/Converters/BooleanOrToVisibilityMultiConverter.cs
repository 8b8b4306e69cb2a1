namespace DalroVio.Controls.Converters
{
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  /// <summary>
  /// Class BooleanOrToVisibilityMultiConverter.
  /// </summary>
  public class BooleanOrToVisibilityMultiConverter : BooleanOrMultiConverter
  {
    /// <summary>
    /// ToVisibility
    /// </summary>
    public static BooleanOrToVisibilityMultiConverter ToVisibility { get { return Instancer._Instance; } }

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
      // False maps to Hidden unless a Visibility is passed as the parameter, for example
      // Collapsed.
      var fallbackVisibility = Visibility.Hidden;
      if (parameter is Visibility)
        fallbackVisibility = (Visibility)parameter;

      // The base class ignores the parameter, so it does not affect the boolean result.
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
      /// A common instance of <see cref="BooleanOrToVisibilityMultiConverter"/>
      /// </summary>
      internal static readonly BooleanOrToVisibilityMultiConverter _Instance = new BooleanOrToVisibilityMultiConverter();
    }
  }
}
