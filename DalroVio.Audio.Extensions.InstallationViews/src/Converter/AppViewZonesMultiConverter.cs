/*
 * Chooses a zones image from the zone count, a second count (zmCount) and the zone list itself.
 * The list only decides whether the subzone variant of an image is used. When there are no zones,
 * zmCount decides between a subzone placeholder and an empty-state image.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Extensions.InstallationViews.Resources;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class AppViewZonesMultiConverter : IMultiValueConverter
    {
        public static AppViewZonesMultiConverter Default => Instancer._Default;

        private AppViewZonesMultiConverter()
        {

        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs at least three values: two boxed ints and an IEnumerable<IZone>. Anything else
            // gives a transparent brush.
            if (values == null
                || values.Length < 3
                || !(values[0] is int zonesCount)
                || !(values[1] is int zmCount)
                || !(values[2] is System.Collections.Generic.IEnumerable<IZone> zones)
                )
                return Brushes.Transparent;

            // The property pattern fails for a null zone and for a null SubZones, so those entries
            // never count as having subzones.
            var hasSubZoneSzz = zones.Any(x => x is { SubZones.Count: > 0 });

            // The numbered arms win before the guarded ones. Tracing the guards: zonesCount 0 with
            // zmCount 2 gives AppView_Subzones_00, and 0 with zmCount 0 gives AppView_Empty_02. A
            // count of -1 with zmCount 3 matches neither guard and reaches the default arm, as do
            // counts of 6 and above, choosing by hasSubZoneSzz.
            return zonesCount switch
            {
                1 => hasSubZoneSzz
                    ? Resources.Resources.AppView_Subzones_01
                    : Resources.Resources.AppView_Zones_01,
                2 => hasSubZoneSzz
                    ? Resources.Resources.AppView_Subzones_02
                    : Resources.Resources.AppView_Zones_02,
                3 => hasSubZoneSzz
                    ? Resources.Resources.AppView_Subzones_03
                    : Resources.Resources.AppView_Zones_03,
                4 => hasSubZoneSzz
                    ? Resources.Resources.AppView_Subzones_04
                    : Resources.Resources.AppView_Zones_04,
                5 => hasSubZoneSzz
                    ? Resources.Resources.AppView_Subzones_04
                    : Resources.Resources.AppView_Zones_05,
                0 when zmCount >= 1 => Resources.Resources.AppView_Subzones_00,
                <= 0 when zmCount < 1 => Resources.Resources.AppView_Empty_02,
                _ => hasSubZoneSzz
                    ? Resources.Resources.AppView_Subzones_04
                    : Resources.Resources.AppView_Zones_06,
            };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();

        private static class Instancer
        {
            public static readonly AppViewZonesMultiConverter _Default = new AppViewZonesMultiConverter();
        }
    }
}
