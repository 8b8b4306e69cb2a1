/*
 * Builds the list of touch panel logos to offer. Three special entries, NoLogo, NameOnlyLogo and
 * DefaultLogo, come first, followed by the logos from the first binding value. A new list is
 * returned on every call, and the source sequence is left untouched.
 */
using DalroVio.Audio.Entities.PhysicalEntities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using TouchPanelLogo = DalroVio.Audio.Common.PhysicalEntities.TouchPanelLogo;

namespace Armonia.Workspace.Converters
{
    /// <summary>
    /// Converts the touch panel logo collection [<see cref="DalroVio.Audio.Windows.Rooms.Room.FilteredTouchPanelLogoCollection"/> and <see cref="DalroVio.Audio.Windows.Rooms.Room.TouchPanelLogoCollection"/>] to the real collection, which might differ from the first because it could had additional special entities
    /// </summary>
    public class TouchPanelLogoCollectionToRealTouchPanelLogoCollectionMultiConverter : IMultiValueConverter
    {
        #region Static methods and fields
        private static class Instancer
        {
            internal static readonly TouchPanelLogoCollectionToRealTouchPanelLogoCollectionMultiConverter _Instance = new TouchPanelLogoCollectionToRealTouchPanelLogoCollectionMultiConverter();
        }

        /// <summary>
        /// Gets the instance of this converter
        /// </summary>
        public static TouchPanelLogoCollectionToRealTouchPanelLogoCollectionMultiConverter Default => Instancer._Instance;
        #endregion

        private TouchPanelLogoCollectionToRealTouchPanelLogoCollectionMultiConverter()
        {
        }

        #region IMultiValueConverter Membri di

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable<TouchPanelLogo> touchPanelLogos;

            // The assignment inside the condition reads the first value once. A null array, an
            // empty array or a first value that is not a TouchPanelLogo sequence leaves the
            // binding unchanged.
            if (values == null || values.Length < 1 || (touchPanelLogos = values[0] as IEnumerable<TouchPanelLogo>) == null)
                return Binding.DoNothing;

            // The order is fixed: these three entries always lead, so they appear at the top of
            // any list bound to the result.
            var specialLogos = new List<TouchPanelLogo> { TouchPanelLogo.NoLogo, TouchPanelLogo.NameOnlyLogo, TouchPanelLogo.DefaultLogo };

            // Nothing checks for duplicates, so if the source already contains one of the special
            // logos, it appears twice in the result.
            specialLogos.AddRange(touchPanelLogos);

            return specialLogos;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
