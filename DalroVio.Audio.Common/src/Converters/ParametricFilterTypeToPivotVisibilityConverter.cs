using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using PivotType = DalroVio.Audio.Common.Filters.Enums.PivotType;
using ParametricFilterType = DalroVio.Audio.Common.Filters.Enums.ParametricFilterType;

namespace DalroVio.Audio.Common.Converters
{
    /// <summary>
    /// Converts the <see cref="Parametric.FilterType"/> property into a visibility value used by the Pivot point scale view.
    /// </summary>
    public class ParametricFilterTypeToPivotVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Gets the current default instance of this converter, allowing the user to access updated properties at any time.
        /// </summary>
        public static ParametricFilterTypeToPivotVisibilityConverter Default
        {
            // Lazily created single instance; the private constructor makes this the only way to
            // get the converter.
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ParametricFilterTypeToPivotVisibilityConverter"/> class from being created.
        /// </summary>
        private ParametricFilterTypeToPivotVisibilityConverter() { }

        /// <summary>
        /// Converts a <see cref="ParametricFilterType"/> into its correspondent visibility value.
        /// </summary>
        /// <param name="value">A <see cref="ParametricFilterType"/> to convert</param>
        /// <param name="targetType">The type of the binding target property. Not applicable.</param>
        /// <param name="parameter">A <see cref="PivotType"/> parameter used to choose the visibility value.</param>
        /// <param name="culture">The culture to use in the converter. Not applicable.</param>
        /// <returns>The <see cref="Visibility"/> obtained from the <see cref="ParametricFilterType"/> conversion.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Direct casts: a null value or a parameter that is not a PivotType throws
            // InvalidCastException or NullReferenceException instead of being ignored, so bindings
            // must always supply both.
            var filterType = (ParametricFilterType)value;
            var pivotType = (PivotType)parameter;

            // Hidden rather than Collapsed keeps the layout space reserved, so the pivot scale
            // does not shift when the filter type changes.
            return Parametric.IsPivotTypeSupported(filterType, pivotType) ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Throws a <see cref="NotSupportedException"/> since there isn't a back conversion between 
        /// a <see cref="ParametricFilterType"/> and its <see cref="Visibility"/> value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target. Not applicable.</param>
        /// <param name="targetType">The type to convert to. Not applicable.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion. Not applicable.</param>
        /// <returns>Nothing since the method throws always a <see cref="NotSupportedException"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This class stores the instance shared by the entire application.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Stores the instance shared by the entire application.
            /// </summary>
            internal static readonly ParametricFilterTypeToPivotVisibilityConverter _Instance = new ParametricFilterTypeToPivotVisibilityConverter();
        }
    }
}
