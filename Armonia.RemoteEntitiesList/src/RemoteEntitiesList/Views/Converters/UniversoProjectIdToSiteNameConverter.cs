/*
 * WPF value converter that turns a Guid into the quoted name of the matching item under the cloud
 * projects root folder. Unmatched Guids and other values become their ToString text, and null
 * stays null. One shared instance is exposed through Default, and converting back throws.
 */
using DalroVio.Audio.Windows.CloudProjects;
using DalroVio.Audio.Windows.CloudProjects.Models;
using System;
using System.Globalization;

using System.Windows.Data;

namespace Armonia.RemoteEntitiesList.Views.Converters
{
    public class UniversoProjectIdToSiteNameConverter : IValueConverter
    {
        /// <summary>
        /// The constructor is private, so bindings use this shared instance.
        /// </summary>
        public static UniversoProjectIdToSiteNameConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        private UniversoProjectIdToSiteNameConverter() { }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Guid)
            {
                Guid guid = (Guid)value;
                BaseItem baseItem = ((Folder)CloudProjectsManager.Istance.RootFolder).Find(guid);
                if (baseItem != null)
                {
                    // For example, an item named Site A yields "Site A" with the quote characters
                    // included.
                    return "\"" + baseItem.Name + "\"";
                }
            }
            // A Guid with no matching item also falls through to here and returns its plain text.
            if (value == null)
            {
                return null;
            }
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Holds the single instance that Default returns.
        /// </summary>
        private static class Instancer
        {
            internal static readonly UniversoProjectIdToSiteNameConverter _Instance = new UniversoProjectIdToSiteNameConverter();
        }
    }
}
