namespace DalroVio.Audio.Common.Extensions
{
    using Zones;

    /// <summary>
    /// Extension methods for IZoneableEntity
    /// </summary>
    public static class IZoneableEntityExtensions
    {
        /// <summary>
        /// Re-links all zones to the specified zoneableEntity
        /// </summary>
        /// <param name="zoneableEntity">The zoneableEntity instance</param>
        public static void RelinkZones(this IZoneableEntity zoneableEntity)
        {
            // Each zoneable relinks its own zones, in the order Zoneables yields them.
            foreach (var zoneable in zoneableEntity.Zoneables)
            {
                zoneable.RelinkZones();
            }
        }

        /// <summary>
        /// Method that unassigns the specified IZoneableEntity from all associated zones
        /// </summary>
        /// <param name="zoneableEntity">The zoneableEntity instance</param>
        public static void Unassign(this IZoneableEntity zoneableEntity)
        {
            // Each zoneable detaches itself from every zone it holds. An entity with no zoneables
            // does nothing.
            foreach (var zoneable in zoneableEntity.Zoneables)
            {
                zoneable.Unassign();
            }
        }
    }
}
