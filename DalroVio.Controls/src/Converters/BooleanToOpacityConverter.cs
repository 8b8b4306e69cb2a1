/*
 * Turns a boolean into an opacity, giving 1 to one state and a dimmed value to the other. Default
 * dims false and NotBoolean dims true. The dimmed value comes from the converter parameter, parsed
 * with the invariant culture, or is 0.1 if the parameter is missing or not a number.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(bool), typeof(double))]
    public class BooleanToOpacityConverter : IValueConverter
    {
        /// <summary>
        /// When set, swaps which boolean state receives the dimmed opacity.
        /// </summary>
        private bool m_notBoolean;
        private static class Instancer
        {
            internal static readonly BooleanToOpacityConverter _Instance = new BooleanToOpacityConverter();
            internal static readonly BooleanToOpacityConverter _NotBoolean = new BooleanToOpacityConverter(true);
        }

        public static BooleanToOpacityConverter Default => Instancer._Instance;
        public static BooleanToOpacityConverter NotBoolean => Instancer._NotBoolean;
        public BooleanToOpacityConverter(bool notBoolean = false)
        {
            m_notBoolean = notBoolean;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double opacity;
            if (!(parameter != null && Double.TryParse(parameter.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out opacity)))
                opacity = 0.1;

            bool boolean;
            if (value is bool)
                boolean = (bool)value;
            else
                return Binding.DoNothing;
            return getOpacity(boolean, opacity);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// With parameter "0.3", Default gives 1 for true and 0.3 for false, while NotBoolean gives
        /// 0.3 for true and 1 for false.
        /// </summary>
        private double getOpacity(bool value, double opacity) => value ? (m_notBoolean ? opacity : 1) : (m_notBoolean ? 1 : opacity);
    }
}
