namespace DalroVio.Controls.Converters
{
    using DalroVio.Entities;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Class AlarmSeverityToBrushConverter.
    /// </summary>
    public class AlarmSeverityToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Default
        /// </summary>
        public static AlarmSeverityToBrushConverter Default { get { return Instancer._Instance; } }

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
            if (!(value is AlarmSeverity))
                return Binding.DoNothing;

            var severity = (AlarmSeverity)value;
            List<Brush> brushes = new List<Brush>();

            // A brush list passed as the parameter is read in the order Notify, Warning, Error;
            // without one, lime green, yellow and red are used.
            if (parameter is IEnumerable<Brush>)
                brushes.AddRange((IEnumerable<Brush>)parameter);
            else
                brushes.AddRange(new SolidColorBrush[] { Brushes.LimeGreen, Brushes.Yellow, Brushes.Red });

            // Fewer than three brushes returns DoNothing; any brushes after the third are ignored.
            if (brushes.Count < 3)
                return Binding.DoNothing;

            switch (severity)
            {
                case AlarmSeverity.Notify:
                    return brushes[0];
                case AlarmSeverity.Warning:
                    return brushes[1];
                case AlarmSeverity.Error:
                    return brushes[2];
            }

            // A severity outside the three handled levels gets gray, not a brush from the list.
            return Brushes.Gray;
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
            return ColorToBrushConverter.Default.Convert(value, targetType, parameter, culture);
        }

        /// <summary>
        /// Static instancer
        /// </summary>
        static class Instancer
        {
            /// <summary>
            /// A common instance of <see cref="AlarmSeverityToBrushConverter"/>
            /// </summary>
            internal static readonly AlarmSeverityToBrushConverter _Instance = new AlarmSeverityToBrushConverter();
        }
    }
}
