namespace DalroVio.Audio.Common.Extensions
{
    using System.Linq;
    using Windows.Extensions;
    using Zones;

    /// <summary>
    /// Extension methods for IZoneable
    /// </summary>
    public static class IZoneableExtensions
    {
        /// <summary>
        /// Re-links all zones to the specified IZoneable
        /// </summary>
        /// <param name="zoneable">The zoneable instance</param>
        public static void RelinkZones(this IZoneable zoneable) {
            // Enumerates the live Zones collection and relinks each zone to this zoneable.
            foreach (var zone in zoneable.Zones)
            {
                zone.Relink(zoneable: zoneable);
            }
        }

        /// <summary>
        /// Method that unassigns the specified IZoneable from all associated zones
        /// </summary>
        /// <param name="zoneable">The zoneable instance</param>
        public static void Unassign(this IZoneable zoneable)
        {
            // Iterates a snapshot, so the loop is unaffected if removing from Zoned also shrinks
            // Zones.
            foreach (var zone in zoneable.Zones.ToArray())
            {
                // Looked up again because an earlier removal may already have taken this zone out
                // of Zones. Zones no longer present are skipped.
                var indexOf = zoneable.Zones.IndexOf(item: zone);
                if (indexOf >= 0)
                {
                    zoneable.Zones.ElementAt(index: indexOf)
                            .Zoned.Remove(item: zoneable);
                }
            }
        }
    }
}
