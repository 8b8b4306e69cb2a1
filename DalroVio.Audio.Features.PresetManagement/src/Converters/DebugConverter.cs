/*
 * Passes bound values through unchanged in both directions, with a single shared instance held by
 * a nested class and exposed through Default.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace DalroVio.Audio.Features.PresetManagement.Converters
{

    internal class DebugConverter : IValueConverter
    {

        private static class Instancer
        {
            internal static readonly DebugConverter _Instance = new DebugConverter();
        }

        public static DebugConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Forward conversion hands back any value, null included, so the target sees exactly
            // what the source holds.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values pass back unchanged; a null value leaves the source untouched.
            if (value != null)
            {
                return value;
            }
            return Binding.DoNothing;
        }

    }

}
