/*
 * Adds wrappers without a remote entity to the front of a list and appends all others at the end.
 */
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.SystemList.Models;
using System.Collections.Generic;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.SystemList
{
    public static class Extensions
    {
        public static void OrderedAdd(this IList<SystemListWrapper> items, SystemListWrapper item)
        {
            // Each insert at index 0 puts the newest such item first.
            if (item.RemoteEntity is null)
                items.Insert(0, item);
            else
                items.Add(item);
        }
    }
}
