using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Converters
{
    /// <summary>
    /// Converter that returns true if the mute is set and the MuteKeyAction has not been assigned to a key of the keyboard.
    /// </summary>
    public class MuteStateToIsBlinkingConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets an instance shared by the entire application.
        /// </summary>
        public static MuteStateToIsBlinkingConverter Default
        {
            // Created lazily through the nested Instancer class; unlike the other converters here
            // the constructor stays public, so XAML can also create its own instances.
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Converts from the data item to the output.
        /// </summary>
        /// <param name="values">
        /// An array of values that have been bound to the target. The first element is the Mute and the second is the flag indicating 
        /// if the MuteKeyAction has actually been assigned to a key of the keyboard.
        /// </param>
        /// <param name="targetType">This parameter is not applicable.</param>
        /// <param name="parameter">This parameter is not applicable.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Guards against bindings that supply fewer than two values; a null array would still
            // throw here.
            if (values.Length < 2)
                return false;

            // Until both bound values are real booleans, as when a binding yields
            // DependencyProperty.UnsetValue, the result is false and nothing blinks.
            if (values[0] is bool && values[1] is bool)
                return (bool)values[0] && !((bool)values[1]);

            return false;
        }

        /// <summary>
        /// Always throws a not implemented exception since this converter doesn't support the ConvertBack method.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetTypes">This parameter is not applicable.</param>
        /// <param name="parameter">This parameter is not applicable.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <returns>No value is returned since the method throws always a NotImplementedException.</returns>
        /// <exception cref="NotImplementedException">Thrown once called.</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Back conversion is not supported; bindings using this converter must be one-way.
            throw new NotImplementedException();
        }

        /// <summary>
        /// This class stores the instance shared by the entire application.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Stores the instance shared by the entire application.
            /// </summary>
            internal static readonly MuteStateToIsBlinkingConverter _Instance = new MuteStateToIsBlinkingConverter();
        }
    }
}
