/*
 * Builds text with String.Format, taking the format from the first bound value and the arguments
 * from the rest. Any exception while formatting, for example a placeholder index beyond the
 * supplied arguments, yields "FORMAT ERROR: " followed by the format. Without a string as the
 * first value, the binding does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class FormatMultiConverter : IMultiValueConverter
    {
        public static FormatMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (values != null && values.Length > 0 && values[0] is string)
            {
                var format = values[0] as string;
                string result = format;
                // With only the format bound, it is returned untouched, so braces in it are not
                // processed.
                if (values.Length > 1)
                {
                    List<object> arguments = new List<object>();
                    try
                    {
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Each enumerable value is flattened into one argument per element, so
                            // a single bound list of two items can feed {0} and {1}. A string is
                            // also IEnumerable, so a string argument is spread into its
                            // characters.
                            if (values[i] is IEnumerable)
                            {
                                foreach (object arg in ((IEnumerable)values[i]))
                                {
                                    arguments.Add(arg);
                                }
                            }
                            else arguments.Add(values[i]);

                        }


                        // No format provider is passed, so String.Format formats with the current
                        // culture rather than the converter's culture argument.
                        result = String.Format(format, arguments.ToArray());
                    }
                    catch
                    {
                        result = "FORMAT ERROR: " + format;
                    }
                }

                return result;
            }


            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back a formatted string");
        }

        private static class Instancer
        {
            internal static readonly FormatMultiConverter _Instance = new FormatMultiConverter();
        }
    }
}
