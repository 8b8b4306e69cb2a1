using System.Collections.Generic;

using DalroVio.Wrapper.Audinate.Models;

#nullable disable
namespace DalroVio.Wrapper.Audinate
{
    internal static class Utils
    {
        /// <summary>
        /// Shared comparer that orders base channels by their <see cref="BaseChannel.Id"/> value.
        /// </summary>
        /// <remarks>
        /// Use this comparer when maintaining sorted channel collections.
        /// </remarks>
        public static Comparer<BaseChannel> BaseChannelComparer { get; } = Comparer<BaseChannel>.Create(compareChannels);
        
        /// <summary>
        /// Null sorts before any channel and two nulls are equal. Otherwise channels sort by
        /// ascending Id, and equal Ids compare as 0.
        /// </summary>
        private static int compareChannels(BaseChannel x, BaseChannel y)
        {
            if (x is null)
            {
                return y is null 
                    ? 0 
                    : -1;
            }

            if (y is null)
            {
                return 1;
            }

            return x.Id.CompareTo(y.Id);
        }

        /// <summary>
        /// Inserts an item while keeping the list ordered by the supplied comparer.
        /// </summary>
        /// <typeparam name="T">The list item type.</typeparam>
        /// <param name="list">The list to update.</param>
        /// <param name="item">The item to insert.</param>
        /// <param name="comparer">The comparer used by subsequent binary search operations for the list.</param>
        /// <remarks>
        /// This avoids calling <see cref="List{T}.Sort(System.Collections.Generic.IComparer{T})"/> after every insert while keeping channel collections deterministic.
        /// </remarks>
        internal static void AddSorted<T>(this List<T> list, T item, IComparer<T> comparer)
        {
            // Correct only if the list is already ordered by the same comparer. When an equal item
            // exists, the new one goes at that match's index.
            var index = list.BinarySearch(item, comparer);
            if (index < 0)
            {
                // BinarySearch returns the complement of the insertion point. Example: Ids [1,3,5]
                // and inserting 4 returns ~2, which is -3. Flipping it gives 2, between 3 and 5.
                index = ~index;
            }

            list.Insert(index, item);
        }
    }
}
