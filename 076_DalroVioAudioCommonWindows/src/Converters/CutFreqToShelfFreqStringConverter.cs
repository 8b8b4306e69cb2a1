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
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var converter = new CutFreqToShelfFreqConverter();
            var post = new NumberToCompactDecimalTextConverter();
            object value = converter.Convert(values, targetType, parameter, culture);
            if(value is double dValue)
                return post.Convert(value, targetType, "{None, Kilo}", culture);
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Expects a double back rather than text, and passes it on without mapping it back to
            // a cut frequency.
            return new object[] { (double)value, Binding.DoNothing };
        }
    }
}
