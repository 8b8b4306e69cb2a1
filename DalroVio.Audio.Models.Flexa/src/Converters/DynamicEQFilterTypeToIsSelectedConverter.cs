/*
 * Reports whether a bound parametric filter type equals the one given as ConverterParameter,
 * returning a boxed bool. One shared instance is exposed through Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class DynamicEQFilterTypeToIsSelectedConverter : IValueConverter
    {
        public static DynamicEQFilterTypeToIsSelectedConverter Default
        {
            get { return Instancer._Instance; }
        }

        private DynamicEQFilterTypeToIsSelectedConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both must already be ParametricFilterType values. A plain string parameter from XAML
            // fails here and yields DoNothing.
            if (!(value is ParametricFilterType) || !(parameter is ParametricFilterType))
            {
                return Binding.DoNothing;
            }

            var filterType = (ParametricFilterType) value;
            var other = (ParametricFilterType) parameter;

            return filterType == other;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws, so a true result cannot be written back through this converter.
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            public static readonly DynamicEQFilterTypeToIsSelectedConverter _Instance = new DynamicEQFilterTypeToIsSelectedConverter();
        }
    }
}
