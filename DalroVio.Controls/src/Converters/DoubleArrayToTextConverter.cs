/*
 * Joins a sequence of doubles into text and splits such text back into a List<double>. The
 * culture's NumberGroupSeparator serves as the delimiter between entries. The private constructor
 * makes Default the only instance.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class DoubleArrayToTextConverter
        : IValueConverter
    {
        #region Default

        public static DoubleArrayToTextConverter Default { get => Instancer._Instance; }

        private static class Instancer
        {
            internal static readonly DoubleArrayToTextConverter _Instance = new DoubleArrayToTextConverter();
        }

        #endregion

        #region IValueConverter

        #region Constructors and destructors

        private DoubleArrayToTextConverter() {}

        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IEnumerable<double> coll)) return Binding.DoNothing;

            // Each number is formatted with the binding culture. Example: in en-US, [1.5, 2] gives
            // "1.5,2". In de-DE the separator is "." and the decimal mark is ",", so the same list
            // gives "1,5.2".
            return string.Join(culture.NumberFormat.NumberGroupSeparator, coll.Select(x => x.ToString(culture)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string str)) return Binding.DoNothing;

            // The whole string must first pass NumberHelper.IsNumeric for the culture, or the
            // target value is left unchanged.
            if (!NumberHelper.IsNumeric(str, culture)) return Binding.DoNothing;

            var props = culture.NumberFormat;
            // The text is split on each character of the separator, and blank entries are skipped,
            // so "1,,2" in en-US gives [1, 2].
            var results = str.Split(props.NumberGroupSeparator.ToCharArray());
            var accomulator = new List<double>();

            try
            {
                foreach (var strEntry in results.Where(x => !string.IsNullOrWhiteSpace(x)))
                {
                    // One entry that fails to parse cancels the whole conversion, so no partial
                    // list is returned.
                    if (!double.TryParse(strEntry, NumberStyles.Any, culture, out double result)) return Binding.DoNothing;
                    accomulator.Add(result);
                }

                return accomulator;
            }
            catch { return Binding.DoNothing; }
        }

        #endregion

        #endregion
    }
}
