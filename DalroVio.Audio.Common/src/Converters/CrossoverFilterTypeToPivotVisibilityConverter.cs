/*
 * Decides, for a WPF binding, whether a pivot control is shown for a crossover filter alignment,
 * by asking Crossover whether that alignment supports the pivot type passed as the converter
 * parameter. A single shared instance serves every binding, and conversion works in one direction
 * only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using PivotType = DalroVio.Audio.Common.Filters.Enums.PivotType;
using CrossoverFilterAlignment = DalroVio.Audio.Common.Filters.Enums.CrossoverFilterAlignment;

namespace DalroVio.Audio.Common.Converters
{
    public class CrossoverFilterTypeToPivotVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The constructor is private, so this instance, held in the nested Instancer class, is the
        /// only one.
        /// </summary>
        public static CrossoverFilterTypeToPivotVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        private CrossoverFilterTypeToPivotVisibilityConverter()
        {

        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Direct casts: a null or wrongly typed value or parameter throws.
            return Crossover.IsPivotTypeSupported((CrossoverFilterAlignment) value, (PivotType) parameter)
                       ? Visibility.Visible
                       : Visibility.Hidden;
        }

        /// <summary>
        /// Always throws, so bindings using this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly CrossoverFilterTypeToPivotVisibilityConverter _Instance = new CrossoverFilterTypeToPivotVisibilityConverter();
        }
    }
}
