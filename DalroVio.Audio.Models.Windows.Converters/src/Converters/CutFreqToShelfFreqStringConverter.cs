/*
 * Formats the cut frequency produced by CutFreqToShelfFreqConverter as compact decimal text. A
 * double result is formatted with the "{None, Kilo}" parameter, and any other result yields
 * Binding.DoNothing.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Controls.Converters;

namespace DalroVio.Audio.Models.Windows.Converters
{
    public class CutFreqToShelfFreqStringConverter : IMultiValueConverter
    {
        private DualRaisedCosineShelfFilter m_Filter;

        public object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // Both converters are created fresh on every call, so the inner converter's captured
            // filter lasts only for this call.
            CutFreqToShelfFreqConverter cutFreqToShelfFreqConverter = new CutFreqToShelfFreqConverter();
            NumberToCompactDecimalTextConverter numberToCompactDecimalTextConverter = new NumberToCompactDecimalTextConverter();

            var data = cutFreqToShelfFreqConverter.Convert(values, targetType, parameter, culture);
            if (data is double)
                return numberToCompactDecimalTextConverter.Convert(data, targetType, "{None, Kilo}", culture);
            else
                return Binding.DoNothing;
        }

        /// <summary>
        /// Returns the incoming value without the shelf/cut mapping that Convert applies, and
        /// leaves the second source untouched.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { (double)value, Binding.DoNothing };
        }
    }
}
