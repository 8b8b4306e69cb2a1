/*
 * Formats a numeric value as fixed-point text, with the decimal count and the arithmetic chosen by
 * the string converter parameter. Values 0 to 2 are a raw value and two addends, value 3 is an
 * override that takes priority when set, and value 4 is an optional amount added to that override.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    public class GainDelayMultiConverter : IMultiValueConverter
    {
        public static GainDelayMultiConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly GainDelayMultiConverter _Instance = new GainDelayMultiConverter();
        }

        #region TO

        /// <summary>
        /// Converts TO the raw value.
        /// raw value, onbind, mute are set to this values:
        /// x.x = value
        /// x.xA = Math.Abs(value)
        /// x.x+ = value + onBind 
        /// x.x+A = Math.Abs(value + onBind)
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            if (values != null && parameter != null && parameter is string)
            {
                // The parameter must contain a '.', because the text after it becomes the
                // precision: "1.2+A" yields the format "F2".
                var param = (string) parameter;
                //checks the digits
                string format = "F";
                var paramArray = param.Split('.');
                format += paramArray[1];
               
                // When values[3] is set it replaces the normal calculation, and values[4] is added
                // to it when present and set. Example: -20.0 and 2.5 with "1.1" give "-17.5".
                if (values[3] != DependencyProperty.UnsetValue)//stream is muted
                {
                    var mutedDouble = (double)values[3];
                    if (values.Length > 4 && values[4] != DependencyProperty.UnsetValue)
                        mutedDouble += (double) values[4];//add mutevalue
                    return mutedDouble.ToString(format);
                }
                // Formatting needs the first three values to be set and all of type double.
                // Otherwise the binding is left unchanged.
                var isOk = Enumerable.All(Enumerable.Take(values, 3), o => ( o != DependencyProperty.UnsetValue ));
                bool allSomething = Enumerable.All(Enumerable.Take(values, 3), o => (o is double));
                if (isOk)
                {
                    if (allSomething)
                    {
                        if (values.Length >= 2)
                        {
                            var retVal = (double) values[0]; //raw value
                            // "+" adds values 1 and 2 to the raw value, and "A" then takes the
                            // absolute value of the result. Example: 2.0, 0.5 and -3.0 with
                            // "1.1+A" sum to -0.5 and print "0.5"; with "1.1" alone they print
                            // "2.0".
                            if (param.Contains("+"))
                            {
                                retVal =
                                    Enumerable.Skip(Enumerable.Take(values, 3), 1).Aggregate(retVal,
                                                                                             (current, obj) =>
                                                                                             current + (double) obj);
                            }
                            if (param.Contains("A"))
                            {
                                retVal = Math.Abs(retVal);
                            }

                            return retVal.ToString(format);
                        }
                    }
                }
                
            }
            return Binding.DoNothing;
        }
        #endregion
        #region FROM

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back");
        }
        #endregion
    }
}
