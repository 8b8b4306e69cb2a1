/*
 * Adds extension methods that apply the per-zoneable RelinkZones and Unassign operations to each
 * item in an entity's Zoneables, in enumeration order.
 */
using DalroVio.Audio.Common.Windows.Zones;

namespace DalroVio.Audio.Common.Windows.Extensions
{
    public static class IZoneableEntityExtensions
    {
        public static void RelinkZones(this IZoneableEntity zoneableEntity)
        {
            foreach (var zoneable in zoneableEntity.Zoneables)
            {
                zoneable.RelinkZones();
            }
        }

        public static void Unassign(this IZoneableEntity zoneableEntity)
        {
            foreach (var zoneable in zoneableEntity.Zoneables)
            {
                zoneable.Unassign();
            }
        }
    }
}
