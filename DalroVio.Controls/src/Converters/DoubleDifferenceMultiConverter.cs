/*
 * Subtracts every later value from values[0] and returns the difference as a double that is never
 * below zero. An optional parameter supplies a threshold that is passed to ClampMin before the
 * zero floor is applied. Every failure path returns the int 0 rather than a double.
 */
using System;
using System.Windows.Data;
using DalroVio.Extensions;
using DalroVio.Globalization;

namespace DalroVio.Controls.Converters
{
    public class DoubleDifferenceMultiConverter
        : IMultiValueConverter
    {
        public static DoubleDifferenceMultiConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly DoubleDifferenceMultiConverter _Instance = new DoubleDifferenceMultiConverter();
        }

        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or empty array returns the int 0.
            if (values != null && values.Length > 0)
            {
                if (values[0].TryConvertTo<double>(out double result))
                {

                    for (int i = 1; i < values.Length; i++)
                    {
                        // Any later value that cannot be converted to double aborts with the int
                        // 0, even if earlier values were subtracted.
                        if (values[i].TryConvertTo<double>(out double val))
                        {

                            result -= val;

                        }
                        else return 0;
                    }
                    double? threshold = GetThreshold(parameter);

                    double resultClamped = threshold.HasValue ? result.ClampMin(threshold.Value) : result;


                    // The zero floor applies after the threshold. With no parameter, [10, 4, 3]
                    // gives 3 and [2, 5] gives 0.
                    if (resultClamped < 0)
                        resultClamped = 0;

                    return resultClamped;
                }
            }
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null, meaning no threshold, when the parameter is null or cannot be read as a
        /// double.
        /// </summary>
        private double? GetThreshold(object parameter)
        {
            if (parameter is not null)
            {
                // A string parameter is parsed with the invariant culture before the general
                // conversion is tried.
                if (parameter is string && double.TryParse((string)parameter, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double threshold))
                    return threshold;
                // Non-string parameters are tried here. A string that failed the invariant parse
                // is also tried again here.
                if (parameter.TryConvertTo<double>(out threshold))
                    return threshold;

                return null;
            }
            return null;
        }

        #endregion
    }
}
