/*
 * Reports whether the role in the first value ranks at or above the role in the second; SharedRole
 * values are compared by their underlying numbers, so the enum's numbering defines the rank.
 */
using DalroVio.WebSDK.CloudProjects.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    public class SharedRoleToManageableMultiConverter : IMultiValueConverter
    {
        private SharedRoleToManageableMultiConverter() { }

        public static SharedRoleToManageableMultiConverter Default => Instancer._Instance;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 2) return Binding.DoNothing;

            // Both values must be SharedRole; any other pair, including nulls, leaves the binding
            // target unchanged.
            if (!(values[0] is SharedRole left && values[1] is SharedRole right)) return Binding.DoNothing;
            return left >= right;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            public static readonly SharedRoleToManageableMultiConverter _Instance = new SharedRoleToManageableMultiConverter();
        }
    }
}
