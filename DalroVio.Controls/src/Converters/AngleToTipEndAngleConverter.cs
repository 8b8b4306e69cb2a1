namespace DalroVio.Controls.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Class AngleToTipEndAngleConverter.
    /// </summary>
    public class AngleToTipEndAngleConverter : IValueConverter
    {
        /// <summary>
        /// Default
        /// </summary>
        public static AngleToTipEndAngleConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result is the input angle plus 5. The value is re-read from its text with the
            // current culture, so it must be non-null and its text must parse as a number in that
            // culture.
            return Double.Parse(value.ToString()) + 5.0;
        }
        
        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter works in one direction only.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Static instancer
        /// </summary>
        static class Instancer
        {
            /// <summary>
            /// A common instance of <see cref="AngleToTipEndAngleConverter"/>
            /// </summary>
            internal static readonly AngleToTipEndAngleConverter _Instance = new AngleToTipEndAngleConverter();
        }
    }
}
