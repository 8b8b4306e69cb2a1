using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Common.Converters
{
    /// <summary>
    /// Unlike GlobalIndexToBrushConverter, an out-of-range index is ignored, not wrapped, and a
    /// palette of fewer than three brushes is rejected entirely.
    /// </summary>
    [ValueConversion(typeof(Int32), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class PhaseVoltageStatusConverter : IValueConverter
    {
        /// <summary>
        /// Gets an instance shared by the entire application.
        /// </summary>
        public static PhaseVoltageStatusConverter Default
        {
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Converts an Integer value to its corresponding color based on the template parameter.
        /// </summary>
        /// <param name="value">The integer representing the amplifier index.</param>
        /// <param name="targetType">This parameter is not applicable.</param>
        /// <param name="parameter">The list of brushes representing the colors to be displayed.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = 0;

            Brush[] brushes = parameter as Brush[];

            // The value is parsed from its string form, so an int, a numeric string or an enum
            // whose name is numeric are all accepted; anything else keeps the current brush.
            if (value == null || !int.TryParse(value.ToString(), out index) || brushes == null || brushes.Length < 3 || index < 0 || index >= brushes.Length)
                return Binding.DoNothing;

            return brushes[index];
        }

        /// <summary>
        /// Always throws a not supported exception since converting back from brush to integer doesn't make sense.
        /// </summary>
        /// <param name="value">The brush representing the displayed color.</param>
        /// <param name="targetType">This parameter is not applicable.</param>
        /// <param name="parameter">This parameter is not applicable.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <exception cref="NotSupportedException">Thrown once called.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }

        /// <summary>
        /// This class stores the instance shared by the entire application.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Stores the instance shared by the entire application.
            /// </summary>
            internal static readonly PhaseVoltageStatusConverter _Instance = new PhaseVoltageStatusConverter();
        }
    }
}
