/*
 * Formats gain or delay values from a MultiBinding for display, with the converter parameter
 * choosing the decimals, summing and absolute value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    public class GainDelayMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            public static readonly GainDelayMultiConverter _Instance = new GainDelayMultiConverter();
        }

        public static GainDelayMultiConverter Default { get { return Instancer._Instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            if (values != null && parameter != null && parameter is string)
            {
                string format = (string)parameter;

                // The text after the first '.' in the parameter sets the number of decimals, e.g.
                // "+A.2" gives "F2".
                string stringFormat = "F";

                string[] strings = format.Split('.');

                stringFormat += strings[1];

                // A set fourth value takes priority. It is shown plus the fifth value when that is
                // present and set, e.g. 3.5 and -1.25 with "F2" give "2.25".
                if (values[3] != DependencyProperty.UnsetValue)
                {

                    var gain = (double)values[3];
                    if (values.Length > 4 && values[4] != DependencyProperty.UnsetValue)
                        gain += (double)values[4];

                    return gain.ToString(stringFormat);      
                }

                else
                {
                    // Otherwise the first three values must all be set and must all be doubles,
                    // and the first one is the base value.
                    bool allAreValid = values.Take(3).All(o => o != DependencyProperty.UnsetValue);
                    bool allAreDoubles = values.Take(3).All(o => o is double);

                    if (allAreValid && allAreDoubles && values.Length >= 2)
                    {
                        var val = (double)values[0];

                        // A '+' in the parameter adds the second and third values, and an 'A' then
                        // takes the absolute value, e.g. -2, 0.5 and 0.25 with "+A.2" give "1.25".
                        if (format.Contains("+"))
                        {
                            val = values.Take(3)
                                            .Skip(1)
                                            .Aggregate(val, (current, obj) => current + (double)obj);
                        }

                        if (format.Contains("A"))
                        {
                            val = Math.Abs(val);
                        }

                        return val.ToString(stringFormat);
                    }
                }
            }

            // Incomplete or non-double inputs return DoNothing, so the target keeps its current
            // text.
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back");
        }
    }
}
