/*
 * Maps a CultureInfo binding value to a WPF FlowDirection by whether its script reads right to
 * left, and offers one shared instance through Default; conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class CultureToFlowDirectionConverter : IValueConverter
    {
        public static CultureToFlowDirectionConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is CultureInfo ci)
                return ci.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            // Any value that is not a CultureInfo, null included, returns Binding.DoNothing, so
            // the target keeps its current FlowDirection.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Uanble to convert back a flow direction to the original culture");
        }

        static class Instancer
        {
            internal static readonly CultureToFlowDirectionConverter _Instance = new CultureToFlowDirectionConverter();
        }
    }
}
