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

        /// <summary>
        /// Converts the cut frequency to a shelf frequency, then formats it compactly with no
        /// prefix or kilo; a non-double result leaves the target unchanged.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var converterNumb2 = new CutFreqToShelfFreqConverter();
            var converterNumb1 = new NumberToCompactDecimalTextConverter();
            object obj2 = converterNumb2.Convert(values, targetType, parameter, culture);
            if (obj2 is double)
                return converterNumb1.Convert(obj2, targetType, "{None, Kilo}", culture);
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only the first source receives the edited value; the second source is left as it is.
            double number;
            if (double.TryParse(value as string, NumberStyles.Float, culture, out number))
                return new object[] {number, Binding.DoNothing};
            return new object[] {Binding.DoNothing, Binding.DoNothing};
        }
    }
}
