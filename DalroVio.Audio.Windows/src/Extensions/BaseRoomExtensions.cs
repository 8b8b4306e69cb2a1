using System.Collections;
using DalroVio.Audio.Windows.Rooms;

namespace DalroVio.Audio.Windows.Extensions
{
    /// <summary>
    /// Walks the room tree.
    /// </summary>
    public static class BaseRoomExtensions
    {
        /// <summary>
        /// Every item below <paramref name="current"/>, depth first: each item (a room, a room container or an
        /// entity) comes before the items of the room it is; <paramref name="current"/> itself is not returned.
        /// </summary>
        public static IEnumerable GetDeepEnumerable<T>(this T current) where T : BaseRoom
        {
            foreach (object item in current.GetItems())
            {
                yield return item;

                if (item is BaseRoom room)
                {
                    foreach (object child in room.GetDeepEnumerable())
                        yield return child;
                }
            }
        }
    }
}
