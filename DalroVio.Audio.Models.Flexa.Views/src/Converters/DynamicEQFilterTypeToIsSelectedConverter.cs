/*
 * Returns true when the bound ParametricFilterType equals the filter type given as the converter
 * parameter. Several bindings to the same value, each with a different parameter, are therefore
 * true for at most one at a time.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FilterEnums = DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class DynamicEQFilterTypeToIsSelectedConverter : IValueConverter
    {
        #region inner classs
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly DynamicEQFilterTypeToIsSelectedConverter _Instance = new DynamicEQFilterTypeToIsSelectedConverter();
        }
        #endregion

        #region constructor

        private DynamicEQFilterTypeToIsSelectedConverter()
        {
        }

        #endregion

        #region properties

        public static DynamicEQFilterTypeToIsSelectedConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            FilterEnums.ParametricFilterType type;
            FilterEnums.ParametricFilterType parameterType;

            // An argument of any other type gives DoNothing rather than false, and that includes a
            // parameter supplied as plain XAML text.
            if (!(value is FilterEnums.ParametricFilterType) || !(parameter is FilterEnums.ParametricFilterType))
            {
                return Binding.DoNothing;
            }
            type = (FilterEnums.ParametricFilterType) value;
            parameterType = (FilterEnums.ParametricFilterType) parameter;

            // The result is a boxed bool; ConvertBack throws, so a selection cannot be written
            // back through this converter.
            return (type == parameterType);
        }



        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
