using DalroVio.CustomAttributes;
using DalroVio.Extensions;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converter for collections of enumerators.
    /// </summary>
    public class EnumEnumerableToOrderedEnumerableConverter : IValueConverter
    {
        /// <summary>
        /// Provides the default instance of the converter.
        /// </summary>
        public static EnumEnumerableToOrderedEnumerableConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Returns the value of the <see cref="OrderAttribute"/> applied on the enum, if no value is set, the Max Int32 value is returned.
        /// </summary>
        /// <param name="value">Enum value from which the <see cref="OrderAttribute"/> is obtained.</param>
        private int getOrderAttribute(Enum value)
        {
            var type = value.GetType();
            var memInfo = type.GetField(Enum.GetName(type, value));
            var customAttribute = memInfo.GetCustomAttribute<OrderAttribute>(false);

            // Members without an OrderAttribute sort after every ordered member.
            if(customAttribute == null)
                return int.MaxValue;


            return customAttribute.Order;
        }


        #region IValueConverter

        /// <summary>
        /// Orders the provided <paramref name="value"/> using the <see cref="OrderAttribute"/> on the enum.
        /// </summary>
        /// <remarks>
        /// The convert method will try to parse the <paramref name="value"/> as an <see cref="IEnumerable"/>.
        /// As a result of the conversion, a enumeration is returned and to count of elements is equal to the <paramref name="value"/>.
        /// </remarks>
        /// <param name="value">Enumerable of enums which is being provided.</param>
        /// <param name="targetType">This value is not used.</param>
        /// <param name="parameter">This value is not used.</param>
        /// <param name="culture">This value is not used.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-enum items are dropped, so the result can be shorter than the input. OrderBy is
            // stable and deferred, so members with equal order keep their source order, and
            // sorting happens each time the result is enumerated.
            if (value is IEnumerable enumerable)
                return enumerable.OfType<Enum>().OrderBy(getOrderAttribute);

            // Values that are not enumerable are returned unchanged.
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }

        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly EnumEnumerableToOrderedEnumerableConverter _Instance = new EnumEnumerableToOrderedEnumerableConverter();
        }

        #endregion
    }
}
