using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Converters
{

  /// <summary>
  /// This class implements IMultiValueConverter interface. Given visibility objects as values, returns visibility if at least one of them is visible
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This algorithm is more robust handling null parameters in this way.")]
  public class VisibilityMultiConverter : IMultiValueConverter
  {
    public static VisibilityMultiConverter Default { get { return Instancer._Instance; } }

    /// <summary>
    /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates a value from binding source to binding target.
    /// </summary>
    /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding" /> produces. 
    /// The value <see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the source binding has no value to provide for conversion.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns> A converted value. If the method returns null, the valid null value is used.</returns>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        // A null array gives Collapsed.
        if (values != null)
        {
          // The first Visible item ends the loop, so the order of the values does not change the
          // result.
          foreach (var item in values)
          {
            // A null, UnsetValue or non-Visibility item is skipped, so a later Visible item still
            // counts.
            if (item is Visibility && (Visibility)item == Visibility.Visible)
              return Visibility.Visible;
          }
        }
      }
      catch { }
      // Collapsed rather than Hidden, so the target frees its layout space when nothing is
      // visible.
      return Visibility.Collapsed;
    }

    /// <summary>
    /// Converts a binding target value to the source binding values.
    /// </summary>
    /// <param name="value">The value that the binding target produces.</param>
    /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>An array of values that have been converted from the target value back to the source values.</returns>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
    
    private static class Instancer
    {
      [SuppressMessage("Microsoft.Usage", "CA2207:InitializeValueTypeStaticFieldsInline", Justification = "This is the preferred way of specifying that feature (don't ask why it's not clear to the microsoft guys)")]
      static Instancer() { }
      internal readonly static VisibilityMultiConverter _Instance = new VisibilityMultiConverter();
    }

  }
}
