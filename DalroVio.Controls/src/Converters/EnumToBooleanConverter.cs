using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// The attribute only describes the intended types to design tools and does not restrict inputs
    /// at run time.
    /// </summary>
    [ValueConversion(typeof(Enum), typeof(bool))]
    /// <summary>
    /// Converter which abstracts the enum value into a <code>bool</code> via boxing and unboxing.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Provides the default instance of the converter.
        /// </summary>
        public static EnumToBooleanConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Returns the <code>bool</code> value of the provided <code>enum</code> value.
        /// The method uses the boxing and unboxing operators to convert values from one to another (<see cref="Convert.ToBoolean(object)"/>).
        /// </summary>
        /// <param name="value">Value which will be converted to a <code>bool</code>.</param>
        /// <param name="targetType">This value is not used.</param>
        /// <param name="parameter">This value is not used.</param>
        /// <param name="culture">This value is not used.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converts through the enum's underlying number, so a member with value 0 gives false
            // and any other value gives true.
            if (value is Enum)
                return System.Convert.ToBoolean(value);

            //No enum provided, no conversion to be done (invalid system state)
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(string.Format("Cannot convert back from {0} to {1}", typeof(bool).Name, typeof(Enum).Name));
        }

        #region Instancer
        private static class Instancer
        {
            internal static readonly EnumToBooleanConverter _Instance = new EnumToBooleanConverter();
        }
        #endregion
    }
}
