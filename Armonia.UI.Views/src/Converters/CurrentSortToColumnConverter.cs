/*
 * Converts between a sort enum value and its integer, for a column-index binding. The converter
 * parameter must be the enum Type. Convert yields the enum's integer value. ConvertBack turns an
 * int back into that enum, or into a non-enum type through System.Convert.ChangeType.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.WebSDK.CloudProjects.Enums;

namespace Armonia.UI.Views.Converters
{
    public class CurrentSortToColumnConverter: IValueConverter
    {
        public static CurrentSortToColumnConverter Default => Instancer._Instance;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only values defined in the enum pass. A name string or an enum member passes; an
            // undefined number yields DoNothing. Enum.IsDefined throws when pt is not an enum
            // type.
            if(parameter == null
                || !(parameter is Type pt)
                || value == null
                || !Enum.IsDefined(pt, value)
            )
                return System.Windows.Data.Binding.DoNothing;

            // Going through ToString lets Enum.Parse accept both a member and its name string.
            return (int)Enum.Parse(pt, value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int sortColumnIndex)
                || parameter == null
                || !(parameter is Type t)
            )
                return System.Windows.Data.Binding.DoNothing;

            // For a non-enum type the int is converted directly. For example, 3 with
            // typeof(double) gives 3.0.
            return t.IsEnum ? Enum.ToObject(t, sortColumnIndex) : System.Convert.ChangeType(sortColumnIndex, t);
        }

        #endregion
        #region Singleton

        static class Instancer
        {
            internal static readonly CurrentSortToColumnConverter _Instance = new CurrentSortToColumnConverter();
        }

        #endregion
    }
}
