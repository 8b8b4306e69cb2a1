/*
 * Decides whether the control for adding another shared link is shown. It is visible only when at
 * least one link exists, every link has a non-blank Url, and the link count differs from the count
 * of the list passed as the converter parameter.
 */
using DalroVio.Audio.Projects.Cloud.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    public class SharedLinkToAddNewLinkVisibilityMultiConverter : IMultiValueConverter
    {
        private SharedLinkToAddNewLinkVisibilityMultiConverter() { }

        public static SharedLinkToAddNewLinkVisibilityMultiConverter Default => Instancer._Instance;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A second value must be bound, although only the first one is read.
            if (values == null || values.Length < 2) return Binding.DoNothing;

            if (!(values[0] is IEnumerable<SharedLink> sharedLinks)) return Binding.DoNothing;

            List<SharedLink> links = sharedLinks.ToList();
            // When the parameter is not an IList, the null-conditional gives null, which never
            // equals the count, so that condition passes. With two links and a three-item
            // parameter list the result is Visible; with three items it is Collapsed.
            return links.Count != 0
                && links.FirstOrDefault(i => string.IsNullOrWhiteSpace(i.Url)) == null
                && links.Count != (parameter as IList)?.Count
                    ? Visibility.Visible
                    : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            public static readonly SharedLinkToAddNewLinkVisibilityMultiConverter _Instance = new SharedLinkToAddNewLinkVisibilityMultiConverter();
        }
    }
}
