/*
 * Shows a pivot handle only when Parametric reports that the bound filter type supports the pivot
 * type given as the converter parameter; otherwise Collapsed removes the handle from layout.
 */
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Filters.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class ParametricFilterTypeToPivotVisibilityConverter : IValueConverter
    {
        #region Static properties
        /// <summary>
        /// The constructor is private, so this shared instance is the only one.
        /// </summary>
        public static ParametricFilterTypeToPivotVisibilityConverter Default { get => Instancer._Instance; }
        #endregion

        #region Constructors

        private ParametricFilterTypeToPivotVisibilityConverter()
        {

        }

        #endregion

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both casts are unchecked. A value that is not a ParametricFilterType, or a parameter
            // that is not a PivotType, throws InvalidCastException, and a null value throws
            // NullReferenceException on unboxing.
            ParametricFilterType filterType = (ParametricFilterType)value;
            PivotType targetPivot = (PivotType)parameter;


            return Parametric.IsPivotTypeSupported(filterType, targetPivot) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly ParametricFilterTypeToPivotVisibilityConverter _Instance = new ParametricFilterTypeToPivotVisibilityConverter();

            #endregion
        }

        #endregion
    }
}
