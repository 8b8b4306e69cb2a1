namespace DalroVio.Controls.Converters
{
  using System;
  using System.Globalization;
  using System.Windows.Data;
  using System.Linq;
  using System.Windows;

  /// <summary>
  /// Class BooleanOrMultiConverter.
  /// </summary>
  public class BooleanOrMultiConverter : IMultiValueConverter
  {
    /// <summary>
    /// Default
    /// </summary>
    public static BooleanOrMultiConverter Default { get { return Instancer._Instance; } }

    /// <summary>
    /// Gets the boolean value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if the value reads as true, <c>false</c> otherwise.</returns>
    private static bool GetBooleanValue(object value)
    {
      // Only a bool, or a string that bool.TryParse reads as true, counts as true; everything else
      // counts as false.
      if (value == null)
        return false;

      if (value is bool)
        return (bool)value;

      if (!(value is string))
        return false;

      bool result;
      return bool.TryParse((string)value, out result) && result;
    }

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
      if (values == null)
        return Binding.DoNothing;

      // Unset inputs are dropped. If nothing is left, the result is DoNothing rather than false.
      var valids = values.Where(x => x != DependencyProperty.UnsetValue).ToList();
      if (valids.Count <= 0)
        return Binding.DoNothing;

      // The first true stops evaluation.
      foreach (var value in valids.Select(GetBooleanValue))
        if (value)
          return true;

      return false;
    }

    /// <summary>
    /// Converts the back.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetTypes">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>System.Object.</returns>
    public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      // The same value is sent back to every source.
      return targetTypes.Select(t => value).ToArray();
    }

    /// <summary>
    /// Static instancer
    /// </summary>
    static class Instancer
    {
      /// <summary>
      /// A common instance of <see cref="BooleanOrMultiConverter"/>
      /// </summary>
      internal static readonly BooleanOrMultiConverter _Instance = new BooleanOrMultiConverter();
    }
  }
}
