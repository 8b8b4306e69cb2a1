using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Windows.Converters;

/// <summary>
///   Converts an instance to its type.
/// </summary>
[ValueConversion(typeof(object), typeof(Type))]
public class InstanceToTypeConverter : IValueConverter
  {
  /// <summary>
  /// The nested holder class defers creating the shared instance until Default is first read.
  /// </summary>
  private static class Instancer
    {
    internal static readonly InstanceToTypeConverter _Instance = new InstanceToTypeConverter();
    }

  /// <summary>
  /// Gets the default.
  /// </summary>
  /// <value>
  /// The default.
  /// </value>
  public static InstanceToTypeConverter Default => Instancer._Instance;

  /// <summary>
  /// Converts a value.
  /// </summary>
  /// <param name="value">The value produced by the binding source.</param>
  /// <param name="targetType">The type of the binding target property.</param>
  /// <param name="parameter">The converter parameter to use.</param>
  /// <param name="culture">The culture to use in the converter.</param>
  /// <returns>
  /// A converted value. If the method returns <see langword="null" />, the valid null value is used.
  /// </returns>
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
    // The runtime type is returned, not the declared type of the bound property, so a derived
    // instance yields the derived type.
    if (value != null)
      return value.GetType();
    // A null source gives null rather than typeof(object), so the binding falls back to its null
    // handling.
    return null;
    }

  /// <summary>
  /// Converts a value.
  /// </summary>
  /// <param name="value">The value that is produced by the binding target.</param>
  /// <param name="targetType">The type to convert to.</param>
  /// <param name="parameter">The converter parameter to use.</param>
  /// <param name="culture">The culture to use in the converter.</param>
  /// <returns>
  /// A converted value. If the method returns <see langword="null" />, the valid null value is used.
  /// </returns>
  /// <exception cref="System.NotSupportedException">Cannot convert back a type to an actual instance</exception>
  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
    // A type cannot be turned back into its instance, so the conversion is one-way and bindings
    // using it must be OneWay.
    throw new NotSupportedException("Cannot convert back a type to an actual instance");
    }
  }
