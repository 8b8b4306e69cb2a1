using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converter which provides conversion from a set of <code>double</code> values to the multiplication of said values.
    /// </summary>
    public class DoubleValueToMultipleMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Provides the default instance of the converter.
        /// </summary>
        public static DoubleValueToMultipleMultiConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        private DoubleValueToMultipleMultiConverter()
        {
            
        }

        /// <summary>
        /// Returns the multiplication result of the provided set of control values.
        /// </summary>
        /// <param name="values">Collection of values which should be multiplied together.</param>
        /// <param name="targetType">Type the returned value should be.</param>
        /// <param name="parameter">Optional parameter which may contain a bool value indicates whether the returned value should be forced as integer.</param>
        /// <param name="culture">Culture which will be used to process the values.</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values leaves the target unchanged, so a product is only produced
            // when there is something to multiply.
            if (values == null || values.Length < 2)
                return Binding.DoNothing;

            var result = 1d;
            foreach (var item in values)
            {
                // Null and unparseable entries are skipped rather than counted as zero. For values
                // {2, "abc", 3} the result is 6; if every entry is skipped, the result is 1.
                if (item == null
                    || !double.TryParse(item.ToString(), out double value))
                    continue;

                result *= value;
            }

            // A parameter that does not parse as a bool leaves toInt false, so the double result
            // is returned.
            var toInt = false;
            if (parameter != null)
                bool.TryParse(parameter.ToString(), out toInt);

            // Convert.ToInt32 rounds to the nearest even integer, so 2.5 becomes 2 and 3.5 becomes
            // 4. A product outside the Int32 range throws OverflowException.
            return toInt ? System.Convert.ToInt32(result) : result;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #region Instancer

        /// <summary>
        /// The nested holder creates the shared instance on first access of Default.
        /// </summary>
        private static class Instancer
        {
            internal static readonly DoubleValueToMultipleMultiConverter _Instance = new DoubleValueToMultipleMultiConverter();
        }

        #endregion
    }
}
