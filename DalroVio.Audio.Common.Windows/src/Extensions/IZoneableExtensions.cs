/*
 * Extension methods that relink a zoneable to each zone it lists, or detach it from those zones.
 */
using DalroVio.Audio.Common.Windows.Zones;
using System.Linq;

namespace DalroVio.Audio.Common.Windows.Extensions
{
    public static class IZoneableExtensions
    {
        public static void RelinkZones(this IZoneable zoneable)
        {
            // Unlike Unassign, this enumerates Zones directly, without taking a snapshot first.
            foreach (var zone in zoneable.Zones)
            {
                zone.Relink(zoneable);
            }
        }

        public static void Unassign(this IZoneable zoneable)
        {
            // Iterates a snapshot so the loop survives if removing from Zoned also alters Zones.
            // The IndexOf check skips zones that are no longer listed.
            foreach (var zone in zoneable.Zones.ToArray())
            {
                var index = zoneable.Zones.IndexOf(zone);
                if (index >= 0)
                {
                    zoneable.Zones.ElementAt(index).Zoned.Remove(zoneable);
                }
            }
        }
    }
}
