/*
 * Multi-value WPF converter that narrows the list of SystemListWrapper items in the first bound
 * value to one device category, chosen by the converter parameter's text. "Amplifiers" keeps
 * wrappers with a RemoteableEntity that is not an IActiveSpeaker, "ActiveSpeakers" keeps those
 * whose RemoteableEntity is one, and "Discovered" keeps wrappers with only a RemoteEntity. A null
 * or unrecognized parameter, or a first value that is not such a list, passes that value through
 * unchanged.
 */
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Entities.ActiveSpeakers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.SystemList.Converters
{
    public class FilterEntitiesChannelConverter : IMultiValueConverter
    {
        public static FilterEntitiesChannelConverter Default => Instancer._Instance;

        public FilterEntitiesChannelConverter() { }

        /// <summary>
        /// Only values[0] is read, so at least one bound value must be supplied; the filters return
        /// deferred LINQ queries that are evaluated when the target enumerates them.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var listSource = values[0] as IList<SystemListWrapper>;

            if (listSource == null) { return values[0]; }

            if (parameter == null) { return values[0]; }
            else
            {
                switch (parameter.ToString())
                {
                    case "Amplifiers":
                        // A null RemoteableEntity is excluded here, and the is-check in the next
                        // case also fails for null, so a wrapper with neither entity set falls
                        // into none of the three categories.
                        return listSource.Where(x => x.RemoteableEntity != null && !(x.RemoteableEntity is IActiveSpeaker));
                    case "ActiveSpeakers":
                        return listSource.Where(x => x.RemoteableEntity is IActiveSpeaker);
                    case "Discovered":
                        return listSource.Where(x => x.RemoteableEntity == null && x.RemoteEntity != null);
                    default:
                        return values[0];
                }
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #region Clever singleton

        private static class Instancer
        {
            internal static readonly FilterEntitiesChannelConverter _Instance = new FilterEntitiesChannelConverter();

            #endregion

        }
    }
}
