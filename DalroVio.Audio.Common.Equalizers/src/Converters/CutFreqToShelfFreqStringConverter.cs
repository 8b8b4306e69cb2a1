/*
 * Turns the bound values into display text for a shelf frequency. The cut-to-shelf conversion runs
 * first and the compact decimal text converter formats its result; edited text is parsed back for
 * the first bound source only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Controls.Converters;

namespace DalroVio.Audio.Common.Converters
{
    public class CutFreqToShelfFreqStringConverter : IMultiValueConverter
    {
        private DualRaisedCosineShelfFilter m_Filter;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var shelfFreqConverter = new CutFreqToShelfFreqConverter();
            var textConverter = new NumberToCompactDecimalTextConverter();
            // The cut-to-shelf conversion gets the same values, target type, parameter and
            // culture. Only a double result is formatted, with the fixed "{None, Kilo}" parameter;
            // any other result leaves the target unchanged.
            object shelfFreq = shelfFreqConverter.Convert(values, targetType, parameter, culture);
            if (shelfFreq is double)
                return textConverter.Convert(shelfFreq, targetType, "{None, Kilo}", culture);
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            double number;
            // Text is parsed with the binding culture and float number styles. A parsed number
            // goes to the first source and the second is left untouched; text that does not parse,
            // or input that is not a string, updates neither.
            if (double.TryParse(value as string, NumberStyles.Float, culture, out number))
                return new object[] {number, Binding.DoNothing};
            return new object[] {Binding.DoNothing, Binding.DoNothing};
        }
    }
}
