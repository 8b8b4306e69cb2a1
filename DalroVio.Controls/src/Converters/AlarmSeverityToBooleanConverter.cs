namespace DalroVio.Controls.Converters
{
    using DalroVio.Entities;
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Class AlarmSeverityToBooleanConverter.
    /// </summary>
    public class AlarmSeverityToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Default
        /// </summary>
        public static AlarmSeverityToBooleanConverter Default { get { return Instancer._Instance; } }
        /// <summary>
        /// Not
        /// </summary>
        public static AlarmSeverityToBooleanConverter ToNot { get { return Instancer._InstanceNot; } }

        /// <summary>
        /// Is not
        /// </summary>
        public bool IsNot { get; private set; }

        /// <summary>
        /// Clear constructor
        /// </summary>
        public AlarmSeverityToBooleanConverter(bool isNot = false) { IsNot = isNot; }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The results</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not an AlarmSeverity, null included, returns Binding.DoNothing so
            // the bound target keeps its current value.
            if (!(value is AlarmSeverity))
                return Binding.DoNothing;

            // Only Notify maps to false; every other severity counts as true.
            var has = (AlarmSeverity)value != AlarmSeverity.Notify;
            // The ToNot instance, built with isNot true, inverts the result, so Notify gives true
            // there.
            if (this.IsNot)
                return !has;
            return has;
        }


        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The result of <see cref="ColorToBrushConverter"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            // The reverse direction hands the value to ColorToBrushConverter.Default rather than
            // producing a severity.
            return ColorToBrushConverter.Default.Convert(value, targetType, parameter, culture);
        }

        /// <summary>
        /// Static instancer
        /// </summary>
        static class Instancer
        {
            /// <summary>
            /// A common instance of <see cref="AlarmSeverityToBooleanConverter"/>
            /// </summary>
            internal static readonly AlarmSeverityToBooleanConverter _Instance = new AlarmSeverityToBooleanConverter(isNot: false);
            /// <summary>
            /// A common instance of <see cref="AlarmSeverityToBooleanConverter"/>
            /// </summary>
            internal static readonly AlarmSeverityToBooleanConverter _InstanceNot = new AlarmSeverityToBooleanConverter(isNot: true);
        }
    }
}
