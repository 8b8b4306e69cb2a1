namespace DalroVio.Audio.Common._Amplifier.Converters
{
  using DalroVio.Audio.Common.ViewModels.Sources;
  using System;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Data;

  /// <summary>
  /// Defines the converter that maps whether a source group has a selected child to a visibility.
  /// Implements the IValueConverter.
  /// </summary>
  public class AnySourceGroupWrapperViewModelSelectedToVisibilityConverter : IValueConverter
  {
    #region Private Fields

    /// <summary>
    /// Chooses the polarity of Convert: true shows the element when some child is selected, false
    /// shows it when none is.
    /// </summary>
    private bool m_visibility;

    #endregion Private Fields

    #region Private Constructors

    /// <summary>
    /// Private so that only the two shared instances exposed by Default and NotVisibility exist.
    /// </summary>
    private AnySourceGroupWrapperViewModelSelectedToVisibilityConverter(bool b)
    {
      this.m_visibility = b;
    }

    #endregion Private Constructors

    #region Public Properties

    /// <summary>
    /// Gets the default.
    /// </summary>
    /// <value>The default.</value>
    public static AnySourceGroupWrapperViewModelSelectedToVisibilityConverter Default
    {
      get
      {
        return Instancer._Instance;
      }
    }

    /// <summary>
    /// Gets the not visibility.
    /// </summary>
    /// <value>The not visibility.</value>
    public static AnySourceGroupWrapperViewModelSelectedToVisibilityConverter NotVisibility
    {
      get
      {
        return Instancer._NotVisibility;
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
      {
        var castValue = value as SourceGroupWrapperViewModel;
        // Anything other than a source group, including null, leaves the target property at its
        // current value instead of forcing a visibility.
        if (castValue == null)
        {
          return Binding.DoNothing;
        }

        // Only the first selected child matters here; a group with several selected children
        // behaves the same as one with a single selection.
        var item = castValue.Childs.FirstOrDefault(x => x.IsSelected);

        // NotVisibility path: an empty Childs collection counts as nothing selected, so the
        // element is shown.
        if (!this.m_visibility)
        {
          return item == null ? Visibility.Visible : Visibility.Collapsed;
        }
        else
        {
          return item != null ? Visibility.Visible : Visibility.Collapsed;
        }
      }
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

    /// <summary>
    /// A nested static holder so each instance is built on first access to its field rather than
    /// when the outer type is first touched.
    /// </summary>
    private static class Instancer
    {
      #region Internal Fields

      internal static readonly AnySourceGroupWrapperViewModelSelectedToVisibilityConverter _Instance =
        new AnySourceGroupWrapperViewModelSelectedToVisibilityConverter(true);

      internal static readonly AnySourceGroupWrapperViewModelSelectedToVisibilityConverter _NotVisibility =
        new AnySourceGroupWrapperViewModelSelectedToVisibilityConverter(false);

      #endregion Internal Fields
    }

    #endregion Private Classes
  }
}
