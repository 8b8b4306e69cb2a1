/*
 * Shows a crossover pivot handle only when Crossover.IsPivotTypeSupported accepts the bound
 * alignment and the PivotType parameter; otherwise it gives Hidden, which keeps the layout space.
 * Value and parameter are unboxed directly, so null or other types throw.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class CrossoverFilterTypeToPivotVisibilityConverter : IValueConverter
    {
        private static class Instancer {
            internal static readonly CrossoverFilterTypeToPivotVisibilityConverter _Instance = new CrossoverFilterTypeToPivotVisibilityConverter();
        }
        public static CrossoverFilterTypeToPivotVisibilityConverter Default
         => Instancer._Instance;
        
        private CrossoverFilterTypeToPivotVisibilityConverter(){}

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) 
            => Crossover.IsPivotTypeSupported((CrossoverFilterAlignment)value, (PivotType)parameter) ? Visibility.Visible : Visibility.Hidden;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) 
            => throw new NotSupportedException();
    }
}
