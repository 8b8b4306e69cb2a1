namespace DalroVio.Audio.Common._Amplifier.Converters
{
  using DalroVio.Audio.Common.ViewModels.Sources;
  using Caliburn.Micro;
  using System;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Data;

  /// <summary>
  /// Defines the converter that hides an element when the selected Dante source is a Dante session.
  /// Implements the IValueConverter.
  /// </summary>
  public class ItemsSourceDanteSessionToVisibilityConverter : IValueConverter
  {
    #region Public Properties

    /// <summary>
    /// Gets the default.
    /// </summary>
    /// <value>The default.</value>
    public static ItemsSourceDanteSessionToVisibilityConverter Default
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
      // A null or non-group value keeps the current visibility rather than picking one.
      var source = value as SourceGroupWrapperViewModel;
      if (source == null)
      {
        return Binding.DoNothing;
      }

      // The type test inside the predicate skips selected children of other types, so the first
      // selected Dante source is found even if a non-Dante child is also selected.
      var selectedItem = source.Childs.FirstOrDefault(x => x is DanteSourceWrapperViewModel && x.IsSelected) as DanteSourceWrapperViewModel;

      // Visible whenever no Dante source is selected; collapsed only for a selected Dante session.
      return selectedItem != null && selectedItem.IsDanteSession ? Visibility.Collapsed : Visibility.Visible;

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

      internal static readonly ItemsSourceDanteSessionToVisibilityConverter _Instance = new ItemsSourceDanteSessionToVisibilityConverter();

      #endregion Internal Fields
    }

    #endregion Private Classes
  }
}
