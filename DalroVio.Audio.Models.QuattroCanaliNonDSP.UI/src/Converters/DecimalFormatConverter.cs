/*
 * Rounds a bound double for display, to the decimal count given by the parameter or four without
 * one, and converts back by negating a bool; Default returns one shared instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Converters
{
    public class DecimalFormatConverter : IValueConverter
    {
        public static DecimalFormatConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The unboxing cast needs a boxed double; any other type, even an int, throws
                // InvalidCastException.
                double inputValue = (double)value;
                // Example: 3.14159 with parameter "2" gives 3.14.
                if (parameter != null)
                    return Math.Round(inputValue, System.Convert.ToInt32(parameter));
                else
                    return Math.Round(inputValue, 4);
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var inputValue = value as bool?;
            if (value != null)
            {
                // A non-null value that is not a bool counts as false here, so it yields true.
                if (inputValue.GetValueOrDefault() == true)
                {
                    return false;
                }
                return true;
            }
            return Binding.DoNothing;
        }
        private static class Instancer
        {
            internal static readonly DecimalFormatConverter _Instance = new DecimalFormatConverter();
        }
    }
}
