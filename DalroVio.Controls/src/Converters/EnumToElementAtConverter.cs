/*
 * Maps an enum value to its position among its type's values, then lets
 * IndexToElementAtConverter.Default turn that index into the result, passing targetType, parameter
 * and culture through unchanged. Non-enum input, including null, returns Binding.DoNothing.
 */
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class EnumToElementAtConverter : IValueConverter
    {
        /// <summary>
        /// Provides the default instance of this converter.
        /// </summary>
        public static EnumToElementAtConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        private EnumToElementAtConverter()
        {
            
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Enum enumValue))
                return Binding.DoNothing;

            // Enum.GetValues orders members by their unsigned numeric value, not by declaration,
            // so for enum { B = 2, A = 1 } the value A gets index 0.
            var index = Enum.GetValues(enumValue.GetType())
                .Cast<Enum>()
                .AsList()
                .IndexOf(0, enumValue);

            return IndexToElementAtConverter.Default.Convert(index, targetType, parameter, culture);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        #region Instancer
        private static class Instancer
        {
            internal static readonly EnumToElementAtConverter _Instance = new EnumToElementAtConverter();
        }
        #endregion
    }
}
