/*
 * Converts a project Guid into a display name for WPF bindings by looking it up in the cloud
 * projects manager's root folder, and falls back to the value's own text when no item matches or
 * the value is not a Guid. A single shared instance is exposed through Default.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Audio.Projects.Cloud.Models;

namespace Armonia.RemoteEntitiesList.Views.Converters
{
    public class UniversoProjectIdToSiteNameConverter : IValueConverter
    {
        /// <summary>
        /// It returns a default instance.
        /// </summary>
        public static UniversoProjectIdToSiteNameConverter Default => Instancer._Instance;


        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        private UniversoProjectIdToSiteNameConverter()
        {
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {           
            if(value is Guid)
            {
                var id = (Guid)value;

                CloudProjectsManager manager = CloudProjectsManager.Istance;
                Folder rootFolder = manager.RootFolder;
                // Lookup starts from the root folder; a null result means no match and falls
                // through to the fallback below.
                BaseItem folder = rootFolder.Find(id);
                if(folder != null)
                {
                    // A match named Main Hall is returned as "Main Hall", with double quotes
                    // included.
                    return $"\"{folder.Name}\"";
                }
            }

            // Covers unmatched Guids and non-Guid values; null input yields null.
            return value != null ? value.ToString() : null;

        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings using this converter must be one-way, since converting back throws.
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Just sugar to simulate a lazy singleton and instantiate this latest on it's first read
        /// </summary>
        static class Instancer
        {
            /// <summary>
            /// The private constructor makes this field, and so Default, the only way to get an
            /// instance.
            /// </summary>
            internal readonly static UniversoProjectIdToSiteNameConverter _Instance = new UniversoProjectIdToSiteNameConverter();
        }
    }
}
