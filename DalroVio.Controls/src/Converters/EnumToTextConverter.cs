using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converters which converts an <see cref="Enum"/> to its string representation via the <see cref="EnumExtensions.GetDescription(Enum)"/>.
    /// </summary>
    [ValueConversion(typeof(Enum), typeof(String))]
    public class EnumToTextConverter : IValueConverter
    {
        #region Instancer
        private static class Instancer
        {
            internal static readonly EnumToTextConverter _Instance = new EnumToTextConverter();
        }
        #endregion

        private EnumToTextConverter()
		{

		}

		/// <summary>
		/// Provides the default instance of this converter.
		/// </summary>
		public static EnumToTextConverter Default
		{
			get
			{
                return Instancer._Instance;
            }
		}

        #region IValueConverter

        /// <summary>
        /// Converts the <see cref="Enum"/> to its <see cref="string"/> representation by the <see cref="EnumExtensions.GetDescription(Enum)"/> extension method.
        /// </summary>
        /// <param name="value">Enum which requires conversion</param>
        /// <param name="targetType">This value is not used</param>
        /// <param name="parameter">This value is not used</param>
        /// <param name="culture">This value is not used</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text comes from the GetDescription extension rather than from ToString.
            if(value is Enum enumValue)
                return enumValue.GetDescription();

            // A non-enum value, null included, gives an empty string, which clears the target
            // instead of leaving it unchanged.
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from string to Enum");
        }

        #endregion
    }
}
