/*
 * Binding converter that subtracts twice an integer converter parameter from a numeric value, for
 * example to take a margin off both sides of a knob size. Any failure leaves the binding target
 * unchanged, and one shared instance is exposed through Default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class KnobSizeToInnerGuideRoundSizeConverter : IValueConverter
    {
        public static KnobSizeToInnerGuideRoundSizeConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Both inputs are parsed from their string forms with the current culture, not the
                // culture argument. Example: value 80 and parameter "5" give 70; a null or
                // unparsable input throws and falls through to DoNothing.
                return double.Parse(value.ToString()) - int.Parse(parameter.ToString()) * 2;
            }
            catch (Exception) { }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly KnobSizeToInnerGuideRoundSizeConverter _Instance = new KnobSizeToInnerGuideRoundSizeConverter();
        }
    }
}
