/*
 * Builds a localisation resource key for a SourceOrDestination by prefixing its Description. Any
 * other value returns DoNothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    [ValueConversion(typeof(SourceOrDestination), typeof(System.Windows.Visibility), ParameterType = typeof(SourceOrDestination))]
    public class SourceOrDestinationToLocalizedTextKeyConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly SourceOrDestinationToLocalizedTextKeyConverter _Instance = new SourceOrDestinationToLocalizedTextKeyConverter();
        }

        public static SourceOrDestinationToLocalizedTextKeyConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SourceOrDestination)
            {
                // Example: a Description of Foo gives the key PRESETSSOURCEORDESTINATION_Foo. A
                // null Description gives only the prefix, because string concatenation treats null
                // as empty.
                return "PRESETSSOURCEORDESTINATION_" + ((SourceOrDestination)value).Description;
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Backward conversion always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot convert back a boolean value to a presets destination");
    }
}
