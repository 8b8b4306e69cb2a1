using DalroVio.Audio.Common.ViewModels.Sources;
using Caliburn.Micro;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Converters
{
  /// <summary>
  /// Defines the converter that returns the transmitter channels of the selected Dante device.
  /// </summary>
  /// <seealso cref="System.Windows.Data.IValueConverter" />
  public class GenerateNotSelectCurrentTransmitterList : IValueConverter
  {
    #region Public Properties

    /// <summary>
    /// Gets the default.
    /// </summary>
    /// <value>The default.</value>
    public static GenerateNotSelectCurrentTransmitterList Default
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

      // Accepts either a selected source directly as value or, when value is null, a source group
      // passed as the converter parameter.
      SourceGroupWrapperViewModel source;
      if (value == null)
      {
        source = parameter as SourceGroupWrapperViewModel;

        if (source == null)
        {
          return new BindableCollection<DanteTxChannelViewModel>();
        }
        // Falls through to the same cast below, so a group with no selected child or a non-Dante
        // selection ends in an empty list.
        value = source.Childs.FirstOrDefault(x => x.IsSelected);
      }

      var selectedItem = value as DanteSourceWrapperViewModel;
      if (selectedItem == null)
      {
        return new BindableCollection<DanteTxChannelViewModel>();
      }

      // Only a selected device of type DanteDeviceViewModel has channels here; a selected item of
      // any other device type gives an empty list.
      var dante = selectedItem.DanteDevices.FirstOrDefault( x => x.IsSelected ) as DanteDeviceViewModel;
      if (dante == null)
      {
        return new BindableCollection<DanteTxChannelViewModel>();
      }

      // The device's own Channels collection is handed out, so later channel changes show up in
      // the bound list.
      return dante.Channels;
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

      internal static readonly GenerateNotSelectCurrentTransmitterList _Instance =
        new GenerateNotSelectCurrentTransmitterList();

      #endregion Internal Fields
    }

    #endregion Private Classes
  }
}
