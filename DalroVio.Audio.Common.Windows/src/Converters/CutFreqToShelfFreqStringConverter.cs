using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Controls.Converters;

namespace DalroVio.Audio.Common.Windows.Converters
{
    /// <summary>
    /// Formats the shelf-equivalent frequency as compact text with an optional kilo prefix.
    /// </summary>
    public class CutFreqToShelfFreqStringConverter : IMultiValueConverter
    {
        // Kept across calls: ConvertBack maps back with the filter that Convert cached in it.
        private readonly CutFreqToShelfFreqConverter m_converter = new CutFreqToShelfFreqConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var converter = m_converter;
            var post = new NumberToCompactDecimalTextConverter();
            object value = converter.Convert(values, targetType, parameter, culture);
            if(value is double dValue)
                return post.Convert(value, targetType, "{None, Kilo}", culture);
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Parses the text back to a number, then maps it back to a cut frequency.
            var converter = m_converter;
            var post = new NumberToCompactDecimalTextConverter();
            object number = post.ConvertBack(value, typeof(double), "{None, Kilo}", culture);
            if(number is double)
                return converter.ConvertBack(number, targetTypes, parameter, culture);
            return new object[] { Binding.DoNothing, Binding.DoNothing };
        }
    }
}
