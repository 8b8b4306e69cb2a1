namespace DalroVio.Audio.Common.Converters
{
  using System;
  using System.Windows.Data;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using DalroVio.Audio.Common.ViewModels.Sources;

  /// <summary>
  /// Defines the converter that shows an element when a source group contains a Dante source.
  /// Implements the IValueConverter.
  /// </summary>
  public class CurrentFormatSupportDanteToVisibility : IValueConverter
  {
    #region Public Properties

    /// <summary>
    /// Gets the default.
    /// </summary>
    /// <value>The default.</value>
    public static CurrentFormatSupportDanteToVisibility Default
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
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A converted value.If the method returns null, the valid null value is used.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter,
      CultureInfo culture)
    {
      // Unlike the other converters, a missing or wrong-typed value hides the element rather than
      // leaving it unchanged.
      var source = value as SourceGroupWrapperViewModel;
      if (source == null)
      {
        return Visibility.Collapsed;
      }

      // Checks every child regardless of selection, so the element shows as soon as the group
      // holds any Dante source, selected or not.
      return source.Childs.Any(x => x is DanteSourceWrapperViewModel ) ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value that is produced by the binding target.</param>
    /// <param name="targetType">The type to convert to.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A converted value.If the method returns null, the valid null value is used.
    /// </returns>
    /// <exception cref="System.NotImplementedException"></exception>
    public object ConvertBack(object value, Type targetType, object parameter,
      CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion Public Methods

    #region Private Classes

    private static class Instancer
    {
      #region Internal Fields

      internal static readonly CurrentFormatSupportDanteToVisibility _Instance = new CurrentFormatSupportDanteToVisibility();

      #endregion Internal Fields
    }

    #endregion Private Classes
  }
}
