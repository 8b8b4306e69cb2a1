/*
 * Formats a high-pass filter frequency for display. Zero becomes Off, and any other value is
 * rounded to a whole number and formatted with the current culture. The single instance is reached
 * through Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class HiPassFreqToStringConverter : IValueConverter
    {
        public static HiPassFreqToStringConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly HiPassFreqToStringConverter _Instance = new HiPassFreqToStringConverter();
        }

        private HiPassFreqToStringConverter() { }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // The unboxing cast throws unless the value is a boxed double (a boxed int
                    // throws, for example), and the empty catch turns that into the empty string
                    // below.
                    double frequency = (double)value;
                    if (frequency == 0)
                        return "Off";
                    else
                        return Math.Round(frequency).ToString();
                }
            }
            catch
            {
                
            }

            // Reached for null and for any value that failed the cast.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
