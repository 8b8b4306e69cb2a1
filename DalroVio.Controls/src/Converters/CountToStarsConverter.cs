/*
 * Turns an integer count into a comma-separated list that repeats either "*" or "auto" once per
 * count. In the back direction it counts how many times that token appears in a string.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Text.RegularExpressions;

namespace DalroVio.Controls.Converters
{
    public class CountToStarsConverter
        : IValueConverter
    {
        public static CountToStarsConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly CountToStarsConverter _Instance = new CountToStarsConverter();
        }

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value returns a single "*" whatever the parameter is.
            string starStr = "*";

            if (value != null)
            {
                // Convert matches "auto" in any letter case, but ConvertBack's check below is
                // case-sensitive.
                if (parameter != null && parameter.ToString().ToLower() == "auto") starStr = "auto";

                // A value that is not an int returns the token once. Example: 3 gives "*,*,*" and
                // 0 gives an empty string. A negative count makes Enumerable.Repeat throw.
                if (int.TryParse(value.ToString(), out int presentMeasurements))
                {
                    starStr = String.Join(",", Enumerable.Repeat(starStr, presentMeasurements).ToArray());
                }
            }

            return starStr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int starCount = 0;

            if (value == null) return starCount;

            // The count is the number of occurrences in the text, so "auto,auto" gives 2. The "*"
            // is escaped because it is a regex quantifier.
            if (parameter != null && parameter.ToString() == "auto")
            {
                starCount = Regex.Matches(value.ToString(), "auto").Count;
            }
            else
            {
                starCount = Regex.Matches(value.ToString(), "\\*").Count;
            }

            return starCount;
        }

        #endregion
    }
}
