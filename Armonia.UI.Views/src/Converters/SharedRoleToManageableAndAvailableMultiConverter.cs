/*
 * Reports whether the role in the first value is both manageable, as judged by
 * SharedRoleToManageableMultiConverter on the first two values, and not already used by any link
 * in the third value.
 */
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.WebSDK.CloudProjects.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    public class SharedRoleToManageableAndAvailableMultiConverter : IMultiValueConverter
    {
        private SharedRoleToManageableAndAvailableMultiConverter() { }

        public static SharedRoleToManageableAndAvailableMultiConverter Default => Instancer._Instance;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 3 || !(values[2] is IEnumerable<SharedLink> links)) return Binding.DoNothing;

            // Any non-bool result from the inner converter, such as Binding.DoNothing, yields
            // false. A true result guarantees that values[0] is a SharedRole, so the cast cannot
            // fail. Links whose Role is null are ignored, so role R with link roles {null, R}
            // gives false.
            return SharedRoleToManageableMultiConverter.Default.Convert(values.Take(2).ToArray(), targetType, parameter, culture) is bool manageable
                && manageable
                    ? !links.Where(l => l.Role.HasValue)
                            .Select(l => l.Role.Value)
                            .Contains((SharedRole)values[0])
                    : false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            public static readonly SharedRoleToManageableAndAvailableMultiConverter _Instance = new SharedRoleToManageableAndAvailableMultiConverter();
        }
    }
}
