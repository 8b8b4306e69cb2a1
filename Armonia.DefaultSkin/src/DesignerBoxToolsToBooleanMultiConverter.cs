/*
 * Reports whether two bound values are the very same DesignerBoxTool instance. Any input other
 * than exactly two values gives false.
 */
using DalroVio.Controls.Designer;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.DefaultSkin
{
    public class DesignerBoxToolsToBooleanMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            internal readonly static DesignerBoxToolsToBooleanMultiConverter _Instance = new DesignerBoxToolsToBooleanMultiConverter();
        }

        public static DesignerBoxToolsToBooleanMultiConverter Default { get { return Instancer._Instance; } }

        #region cTor
        #endregion

        #region IMultiValueConverter
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 2)
            {
                // The as casts turn any value that is not a tool into null, so two such values, or
                // two nulls, compare equal and yield true.
                var first = values[0] as DesignerBoxTool;
                var second = values[1] as DesignerBoxTool;

                // This compares references rather than calling Equals, so two distinct but
                // equal-looking tools give false.
                return ReferenceEquals(first, second);
            }

            return false;
        }
        #endregion

        #region IValueConverter
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
        #endregion
    } //clazz
} //ns
