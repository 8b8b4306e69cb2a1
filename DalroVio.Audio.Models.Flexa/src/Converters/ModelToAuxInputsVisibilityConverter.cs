/*
 * Shows an element when the bound container's model implements ISupportAuxInputs. Otherwise the
 * parameter picks how it is hidden: a null or false parameter gives Hidden and true gives
 * Collapsed. A value that is not an IComponentContainer, or any failure while checking, gives
 * Hidden.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ModelToAuxInputsVisibilityConverter : IValueConverter
    {
        #region Instance

        public static ModelToAuxInputsVisibilityConverter Default { get { return Instancer._Instance; } }
        private ModelToAuxInputsVisibilityConverter()
        {
        }
        #endregion Instance
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is IComponentContainer)
            {
                try
                {
                    // The value is cast to RemoteableEntity; a container of another type throws
                    // here, and so does a parameter that is not a boxed bool. The empty catch
                    // absorbs both, and the result becomes Hidden.
                    if (((RemoteableEntity)value).Model is ISupportAuxInputs)
                        return Visibility.Visible;
                    else
                        if (parameter == null || !(bool)parameter)
                        return Visibility.Hidden;
                    else
                        return Visibility.Collapsed;
                }
                catch { }
            }
            // Reached for null or non-container values and after a caught exception; it always
            // gives Hidden, never Collapsed.
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members

        #region Instancer

        private static class Instancer
        {
            internal static readonly ModelToAuxInputsVisibilityConverter _Instance = new ModelToAuxInputsVisibilityConverter();
        }

        #endregion Instancer
    }
}
