/*
 * Relinks or unlinks an entity's groups by passing the call on to each item in its Groupables
 * collection, one after another.
 */
using DalroVio.Windows.Grouping;

namespace DalroVio.Windows.Extensions
{
    public static class IGroupableEntityExtensions
    {
        public static void RelinkGroups(this IGroupableEntity entity)
        {
            foreach (var groupable in entity.Groupables)
            {
                groupable.RelinkGroups();
            }
        }

        public static void UnlinkGroups(this IGroupableEntity entity)
        {
            foreach (var groupable in entity.Groupables)
            {
                groupable.UnlinkGroups();
            }
        }
    }
}
