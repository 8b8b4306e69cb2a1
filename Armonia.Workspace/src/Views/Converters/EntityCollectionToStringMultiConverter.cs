/*
 * Builds the display text for a collection of entities. A lone entity shows its own name, and two
 * or more share one localized text. Input of the wrong shape, or an empty collection, gives an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Armonia.Workspace.Localization;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace Armonia.Workspace.Views.Converters
{ 
    public class EntityCollectionToStringMultiConverter : System.Windows.Data.IMultiValueConverter
    { 
        public static EntityCollectionToStringMultiConverter Default { get { return Instancer._Instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two values are required, but only values[0] is read.
            if (values == null || values.Length != 2) return string.Empty;

            IEnumerable<IEntity> entities = values[0] as IEnumerable<IEntity>;
            if (entities == null) return string.Empty;

            // Copied into a list so the sequence is counted and indexed without being enumerated
            // more than once.
            List<IEntity> lst = entities.ToList();

            if (lst.Count == 0) return string.Empty;

            // Example: one entity named "Left" gives "Left"; three entities give the
            // Config_MultiAmplifier resource text.
            if (lst.Count == 1) return lst[0].Name; 

            return LocalizationManager.GetResource<string>(TextKeysWorkspace.Config_MultiAmplifier);
        } 

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            internal static readonly EntityCollectionToStringMultiConverter _Instance = new EntityCollectionToStringMultiConverter();
        } 
    }
}
