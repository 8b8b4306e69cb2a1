/*
 * Reports whether the zone in the second binding value is among the zones in the first. It returns
 * false, rather than DoNothing, for any missing or wrongly typed input.
 */
using DalroVio.Audio.Common.Windows.Zones;
using System;
using System.Linq;
using System.Windows.Data;

namespace Armonia.Workspace.Converters
{
    /// <summary>
    /// Determines if a collection of zones contains the selected zone
    /// </summary>
    public class SelectedZonesContainsZoneConverter : IMultiValueConverter
    {
        #region Static methods and fields
        private static class Instancer
        {
            internal static readonly SelectedZonesContainsZoneConverter _Instance = new SelectedZonesContainsZoneConverter();
        }

        /// <summary>
        /// Gets the instance of this converter
        /// </summary>
        public static SelectedZonesContainsZoneConverter Default => Instancer._Instance;
        #endregion

        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With fewer than two values the target still gets a definite false, so a bound
            // trigger or check never stays unset.
            if (values == null || values.Length < 2)
                return false;

            var selectedZones = values[0] as System.Collections.Generic.IEnumerable<IZone>;
            var colorizingZone = values[1] as IZone;

            if (selectedZones == null || colorizingZone == null)
                return false;

            // Enumerable.Contains uses the collection's own Contains when it has one, otherwise it
            // enumerates. Either way, a match depends on how the zone type defines equality.
            return selectedZones.Contains(colorizingZone);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
