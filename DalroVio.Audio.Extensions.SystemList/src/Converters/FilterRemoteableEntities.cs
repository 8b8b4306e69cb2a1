/*
 * Value converter that reduces a bound list of SystemListWrapper items to those whose
 * RemoteableEntity implements ISupportStandby. Any other input returns Binding.DoNothing, which
 * leaves the binding target's current value in place. As with the other converters, a shared
 * instance is available through Default.
 */
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.SystemList.Converters
{
    public class FilterRemoteableEntities : IValueConverter
    {
        public static FilterRemoteableEntities Default => Instancer._Instance;

        public FilterRemoteableEntities() { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var list = value as IList<SystemListWrapper>;

            // The filtered result is a deferred query, so wrappers are tested again each time the
            // target enumerates it.
            return value is IList<SystemListWrapper> ?
                   list.Where(x => x.RemoteableEntity is ISupportStandby) ?? Binding.DoNothing :
                   null ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #region Clever singleton

        private static class Instancer
        {
            internal static readonly FilterRemoteableEntities _Instance = new FilterRemoteableEntities();

            #endregion

        }
    }
}
