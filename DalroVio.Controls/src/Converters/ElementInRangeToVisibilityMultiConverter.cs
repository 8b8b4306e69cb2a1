using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converter determines whether the parsed index in the parameter is within a range which is used to indicate items in a grid or similar.
    /// </summary>
    public class ElementInRangeToVisibilityMultiConverter : IMultiValueConverter
    {
        private ElementInRangeToVisibilityMultiConverter()
        {

        }

        private static ElementInRangeToVisibilityMultiConverter m_instance = null;
        /// <summary>
        /// Provides an instance of the converter
        /// </summary>
        public static ElementInRangeToVisibilityMultiConverter Instance
        {
            get
            {
                return m_instance == null
                    ? (m_instance = new ElementInRangeToVisibilityMultiConverter())
                    : m_instance;
            }
        }

        /// <summary>
        /// Determines whether the provided index in the parameter is within a range and returns the boolean result.
        /// If the range, or the index are not parseable, the value 0 is used in their place.
        /// </summary>
        /// <param name="values">Values which will be used to determined the current result.</param>
        /// <param name="targetType">This value is not used.</param>
        /// <param name="parameter">Parameter represents the current index being parsed.</param>
        /// <param name="culture">Specifies the culture information to use nuring the conversion. This value is not used.</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // At least four values are required. Values 0 and 1 feed the index lookup, and values 2
            // and 3 give the range start and length. Fewer values return false.
            if(values == null
                || values.Length < 4)
                return false;



            // The index is resolved by IndexToNumberConverter from the first two values, with the same
            // parameter passed through.
            var indexConverted = IndexToNumberConverter.Default.Convert(new object[] { values[0], values[1] }, targetType, parameter, culture);

            var indexValue = 0;
            var rangeStartValue = 0;
            var rangeLengthValue = 0;

            // A failed parse leaves the variable at 0, so unparseable inputs count as index 0,
            // start 0 or length 0.
            int.TryParse(indexConverted.ToString(), out indexValue);
            int.TryParse(values[2].ToString(), out rangeStartValue);
            int.TryParse(values[3].ToString(), out rangeLengthValue);


            // The range is half-open. With start 3 and length 2, only indices 3 and 4 are inside,
            // and a length of 0 or less matches nothing.
            return indexValue >= rangeStartValue
                && indexValue < (rangeStartValue + rangeLengthValue);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
