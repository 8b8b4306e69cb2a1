/*
 * Maps an integer count to one of two doubles, depending on whether the count is above a
 * threshold. The mapping is set by an optional "above|otherwise|threshold" parameter. It is meant
 * for one-way bindings.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class CountToNumberConverter
        : IValueConverter
    {
        public static CountToNumberConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly CountToNumberConverter _Instance = new CountToNumberConverter();
        }

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or one whose text is not an int, returns the boolean false rather than
            // a number.
            if (value == null || !int.TryParse(value.ToString(), out int count)) return false;

            int filter;
            double precValue;
            double succValue;
            // With no parameter the defaults apply: threshold 0, result 1 when the count is above
            // it and 0 otherwise. So a count of 3 gives 1 and a count of 0 gives 0.
            if (parameter == null)
            {
                filter = 0;
                succValue = 0;
                precValue = 1;
            }
            else
            {
                string[] parameters = parameter.ToString().Split('|');
                // The parameter needs exactly three '|'-separated parts, or all defaults are used.
                // A part that fails to parse falls back only to its own default. Example:
                // "0.5|2|10" gives 0.5 for a count of 11 and 2 for a count of 10.
                if (parameters.Length == 3)
                {
                    if (!double.TryParse(parameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out precValue)) precValue = 1;
                    if (!double.TryParse(parameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out succValue)) succValue = 0;
                    if (!int.TryParse(parameters[2], out filter)) filter = 0;
                }
                else
                {
                    filter = 0;
                    succValue = 0;
                    precValue = 1;
                }
            }

            // The comparison is strict, so a count equal to the threshold takes the second value.
            return count > filter ? precValue : succValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
