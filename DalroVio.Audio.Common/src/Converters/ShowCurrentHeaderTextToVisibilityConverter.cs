namespace DalroVio.Audio.Common.Converters
{
  using DalroVio.Audio.Common.ViewModels.Sources;
  using System;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Data;

  /// <summary>
  /// Defines the converter that decides the visibility of the format and transmitter header texts
  /// from the current selection state.
  /// </summary>
  public class ShowCurrentHeaderTextToVisibilityConverter : IMultiValueConverter
  {
    #region Public Properties

    /// <summary>
    /// Gets the default.
    /// </summary>
    /// <value>The default.</value>
    public static ShowCurrentHeaderTextToVisibilityConverter Default
    {
      get
      {
        return Instancer._Instance;
      }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="values">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A converted value.If the method returns null, the valid null value is used.
    /// </returns>
    public object Convert(object[] values, Type targetType, object parameter,
      CultureInfo culture)
    {
      // Expects exactly four bound values plus a "format" or "transmitter" parameter; any other
      // shape leaves the target unchanged.
      if (values.Length != 4 || parameter == null)
      {
        return Binding.DoNothing;
      }

      // The parameter is compared by its string form, so both a string and any object whose
      // ToString gives the key will match.
      switch (parameter.ToString())
      {
        case "format":
          // Format header shows when nothing past the first value is set, or when the first two
          // are set and the last two are not. For example, non-null, non-null, null, null gives
          // Visible, and null, non-null, null, null gives Collapsed.
          return values[1] == null && values[2] == null && values[3] == null ||
            (values[0] != null && values[1] != null && values[2] == null && values[3] == null) ? Visibility.Visible : Visibility.Collapsed;


        case "transmitter":
          // The two alternatives differ only in the fourth value, so this reduces to the first
          // three values being non-null, whatever the fourth holds.
          return (((values[0] != null && values[1] != null && values[2] != null && values[3] == null) ||
            (values[0] != null && values[1] != null && values[2] != null && values[3] != null))) ? Visibility.Visible : Visibility.Collapsed;
      }

      // Any other parameter text leaves the target unchanged.
      return Binding.DoNothing;
    }

    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value that is produced by the binding target.</param>
    /// <param name="targetTypes">The types to convert to.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A converted value.If the method returns null, the valid null value is used.
    /// </returns>
    /// <exception cref="System.NotImplementedException"></exception>
    public object[] ConvertBack(object value, Type[] targetTypes,
      object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion Public Methods

    #region Private Classes

    private static class Instancer
    {
      #region Internal Fields

      internal static readonly ShowCurrentHeaderTextToVisibilityConverter _Instance =
          new ShowCurrentHeaderTextToVisibilityConverter();

      #endregion Internal Fields
    }

    #endregion Private Classes
  }
}
