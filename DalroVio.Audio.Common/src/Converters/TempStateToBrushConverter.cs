using DalroVio.Audio.Common.Interfaces;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Common.Converters
{
    /// <summary>
    /// Converts the temp state value into the corresponding color.
    /// </summary>
    public class TempStateToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Gets an instance shared by the entire application.
        /// </summary>
        public static TempStateToBrushConverter Default
        {
            // Lazily created single instance; the private constructor makes this the only way to
            // get the converter.
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Prevents a default instance of the TempStateToBrushConverter class from being created.
        /// </summary>
        private TempStateToBrushConverter() { }

        /// <summary>
        /// Converts the temperature value into a display value.
        /// </summary>
        /// <param name="value">The temperature value to convert.</param>
        /// <param name="targetType">This parameter is not applicable.</param>
        /// <param name="parameter">This parameter is not applicable.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TemperatureState))
                return Binding.DoNothing;

            TemperatureState targetTemp = (TemperatureState)value;
            switch (targetTemp)
            {
                // The brushes come from the frozen system Brushes set, so they ignore theme
                // brushes and can be shared across threads.
                case TemperatureState.Low: return Brushes.White;
                case TemperatureState.Med: return Brushes.Yellow;
                case TemperatureState.High:
                // High and Alarm use the same colour, so this view cannot tell them apart.
                case TemperatureState.Alarm:
                    return Brushes.Red;
                // Any state without a colour, including future enum values, leaves the current
                // brush unchanged.
                default: return Binding.DoNothing;
            }

        }

        /// <summary>
        /// Always throws a not implemented exception since converting back from the displayed value to an actual value has no sense.
        /// </summary>
        /// <param name="value">The displayed value to convert.</param>
        /// <param name="targetType">This parameter is not applicable.</param>
        /// <param name="parameter">This parameter is not applicable.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <returns>No value is returned since the method throws always a NotImplementedException.</returns>
        /// <exception cref="NotImplementedException">Thrown once called.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// This class stores the instance shared by the entire application.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Stores the instance shared by the entire application.
            /// </summary>
            internal static readonly TempStateToBrushConverter _Instance = new TempStateToBrushConverter();
        }
    }
}
