namespace DalroVio.Controls.Converters
{
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;
  using System.Linq;

  /// <summary>
  /// Class BooleanAndMultiConverter.
  /// </summary>
  public class BooleanAndMultiConverter : IMultiValueConverter
  {
    /// <summary>
    /// Default
    /// </summary>
    public static BooleanAndMultiConverter Default { get { return Instancer._Instance; } }

    /// <summary>
    /// Gets the boolean value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if the value reads as true, <c>false</c> otherwise.</returns>
    private static bool GetBooleanValue(object value)
    {
      // Only a bool, or a string that bool.TryParse reads as true, counts as true; null, numbers
      // and other objects count as false.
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

      // Unset inputs are dropped before evaluating. If all inputs are unset, or there are none,
      // the result is DoNothing rather than true.
      var valids = values.Where(x => x != DependencyProperty.UnsetValue).ToList();
      if (valids.Count <= 0)
        return Binding.DoNothing;

      // The first false stops evaluation.
      foreach (var value in valids.Select(GetBooleanValue))
        if (!value)
          return false;

      return true;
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
      /// A common instance of <see cref="BooleanAndMultiConverter"/>
      /// </summary>
      internal static readonly BooleanAndMultiConverter _Instance = new BooleanAndMultiConverter();
    }
  }
}
