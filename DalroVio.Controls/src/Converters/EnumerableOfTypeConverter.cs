using DalroVio.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converter is used to convert a collection of objects (via a multibinding) into a filter collection, so all elements are of the specified type.
    /// </summary>
    public class EnumerableOfTypeConverter : IMultiValueConverter, IValueConverter
    {
        /// <summary>
        /// When true, the filtered sequence is materialised into a list of the parameter type
        /// instead of being returned as a sequence.
        /// </summary>
        private bool m_toList;

        /// <summary>
        /// Provides the default instance of the converter.
        /// </summary>
        public static EnumerableOfTypeConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Provides a list return instance of the converter.
        /// </summary>
        public static EnumerableOfTypeConverter ToList
        {
            get
            {
                return Instancer._ToList;
            }
        }

        private EnumerableOfTypeConverter(bool tolist)
        {
            m_toList = tolist;
        }

        #region IMultiValueConverter

        /// <summary>
        /// Converts the provided set of <paramref name="values"/> only selecting the ones which are of type <paramref name="parameter"/>
        /// </summary>
        /// <param name="values">Set of values which will be filtered and converted.</param>
        /// <param name="targetType">This value is not used.</param>
        /// <param name="parameter">Type which will be used to filter/convert the provided values</param>
        /// <param name="culture">This value is not used.</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first binding value is used. When it is missing or not enumerable, the
            // target is left unchanged.
            var source = values.FirstOrDefault() as IEnumerable;

            if (source == null)
                return Binding.DoNothing;

            // The parameter must be a Type, because the cast throws for any other object, null
            // excepted.
            var converted = source.OfType((Type)parameter);
            // The list form suits targets that need a concrete collection rather than a sequence.
            if (m_toList)
                return converted.ToList((Type)parameter);

            return converted;
        }

        //No implementation as it is not possible to know the source values of the property value provided
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        #endregion

        #region IValueConverter

        /// <summary>
        /// Converts the provided <paramref name="value"/> as an put for <see cref="Convert(object[], Type, object, CultureInfo)"/>
        /// (as an array of 1 element).
        /// </summary>
        /// <param name="value">Enumerable of values to be converted</param>
        /// <param name="targetType">This value is not used.</param>
        /// <param name="parameter">Type which will be used to filter/convert the provided values</param>
        /// <param name="culture">This value is not used.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A single binding is routed through the multi-value path as a one-element array, so
            // both paths behave identically.
            return Convert(new[] { value }, targetType, parameter, culture);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always ends in the multi-value ConvertBack, which throws.
            return ConvertBack(value, new[] { targetType }, parameter, culture);
        }

        #endregion

        #region Instancer

        private static class Instancer
        {
            /// <summary>
            /// The two instances differ only in whether the filtered result is turned into a list.
            /// </summary>
            internal static readonly EnumerableOfTypeConverter _Instance = new EnumerableOfTypeConverter(false);
            internal static readonly EnumerableOfTypeConverter _ToList = new EnumerableOfTypeConverter(true);
        }

        #endregion
    }
}
