using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Features.Events.Localization;
using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Features.Events.Converters
{
    /// <summary>
    /// Provides a <see cref="IMultiValueConverter"/> class that can be used to translate a port name to be shown in a user interface
    /// </summary>
    /// <remarks>If some port name is not available, a translated string is returned</remarks>
    public class SerialPortNameMultiConverter : IMultiValueConverter
    {
        #region Public Statics
        /// <summary>
        /// Gets the one and only instance of a <see cref="SerialPortNameMultiConverter"/> object
        /// </summary>
        public static SerialPortNameMultiConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion
        #region IMultiValueConverter members
        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="System.Windows.Data.MultiBinding"/> produces. The value <see cref="System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The <see cref="System.Type"/> of the target property to convert to.</param>
        /// <param name="parameter">(Not Used)</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>The converted value.  If the method returns <see langword="null"/>, the valid <see langword="null"/> value is used. A return value of <see cref="DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Two values are required: the culture first, the port name second; anything shorter
            // leaves the target unchanged.
            if (values != null && values.Length > 1)
            {
                // A first value that is not a CultureInfo, such as UnsetValue, falls back to
                // the culture of the conversion.
                CultureInfo cult = values[0] as CultureInfo ?? culture;
                string portName = values[1] as String;
                // An empty or missing port name shows the localized off text in the bound culture
                // instead of a blank.
                if (String.IsNullOrEmpty(portName))
                    return (LocalizationManager.GetResource<String>(Helper.LocalizationSource, TextKeys.SmsSettingsComOff, cult));
                else
                    return portName;
            }
            return Binding.DoNothing;
        }
        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of <see cref="System.Type"/> objects to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">(Not Used)</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>An array of values that have been converted from the target value back to the source values.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Uanble to convert back string to a port name");
        }
        #endregion
        /// <summary>
        /// Serves as a singleton class for the <see cref="SerialPortNameMultiConverter"/> class so that the class will be lazy-initialized.
        /// </summary>
        private static class Instancer
        {
            internal static readonly SerialPortNameMultiConverter _Instance = new SerialPortNameMultiConverter();
        }
    }
}
