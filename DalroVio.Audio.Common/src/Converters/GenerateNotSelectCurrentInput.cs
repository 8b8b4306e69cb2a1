namespace DalroVio.Audio.Common.Converters
{
  using DalroVio.Audio.Common.ViewModels.Sources;
  using Caliburn.Micro;
  using System;
  using System.Globalization;
  using System.Linq;
  using System.Windows.Data;

  /// <summary>
  /// Defines the converter that returns the Dante devices of the selected source in a source group.
  /// </summary>
  /// <seealso cref="System.Windows.Data.IValueConverter" />
  public class GenerateNotSelectCurrentInput : IValueConverter
  {
    #region Public Properties

    /// <summary>
    /// Gets the default.
    /// </summary>
    /// <value>The default.</value>
    public static GenerateNotSelectCurrentInput Default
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
      // A null or wrong-typed value yields a fresh empty collection, so a bound list is cleared
      // instead of keeping stale devices.
      var source = value as SourceGroupWrapperViewModel;
      if (source == null)
      {
        return new BindableCollection<IBaseDanteItemViewModel>();
      }

      // Takes the first selected child; if none is selected, the cast below fails and an empty
      // list is returned.
      var selectedItem = source.Childs.FirstOrDefault(x => x.IsSelected);

      var dante = selectedItem as DanteSourceWrapperViewModel;
      if (dante == null)
      {
        return new BindableCollection<IBaseDanteItemViewModel>();
      }

      // Returns the view model's own collection rather than a copy, so changes to it reach the
      // bound list without a new Convert call.
      return dante.DanteDevices;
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

      internal static readonly GenerateNotSelectCurrentInput _Instance = new GenerateNotSelectCurrentInput();

      #endregion Internal Fields
    }

    #endregion Private Classes
  }
}
