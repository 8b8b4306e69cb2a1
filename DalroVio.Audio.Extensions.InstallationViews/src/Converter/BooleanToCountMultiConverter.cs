/*
 * Counts how many bound values are true, or false, depending on which of the two shared instances
 * is used. Entries that are not bools are skipped rather than rejected.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class BooleanToCountMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// The bool value that is counted: true for CountTrue, false for CountFalse.
        /// </summary>
        private readonly bool m_value;
        
        public static BooleanToCountMultiConverter CountTrue => Instancer._CountTrue;
        public static BooleanToCountMultiConverter CountFalse => Instancer._CountFalse;

        private BooleanToCountMultiConverter(bool value = true)
        {
            m_value = value;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a null array leaves the target unchanged. An empty array counts to 0.
            if (values == null)
                return Binding.DoNothing;

            // OfType drops non-bool entries such as DependencyProperty.UnsetValue. For [true,
            // false, true, "x"], CountTrue gives 2 and CountFalse gives 1.
            return values.OfType<bool>().Count(item => item == m_value);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();

        private static class Instancer
        {
            public static readonly BooleanToCountMultiConverter _CountFalse = new BooleanToCountMultiConverter(false);
            public static readonly BooleanToCountMultiConverter _CountTrue = new BooleanToCountMultiConverter();
        }
    }
}
