/*
 * Detaches or reattaches groupable items from their groups, either one item or every groupable of
 * an entity. Unlinking removes the item from each group's Members, while relinking hands each
 * group the item through Relink. Both loops run over a ToArray snapshot of Groups, so they are
 * unaffected if these calls change that collection.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities.Grouping;

namespace DalroVio.Entities.Extensions
{
  public static class IGroupableEntityExtensions
  {
    public static void UnlinkGroups(this IGroupableEntity entity)
    {
      foreach(var groupable in entity.Groupables)
      {
        groupable.UnlinkGroups();
      }
    }

    public static void RelinkGroups(this IGroupableEntity entity)
    {
      foreach(var groupable in entity.Groupables)
      {
        groupable.RelinkGroups();
      }
    }
  }

  public static class IGroupableExtension
  {
    public static void UnlinkGroups(this IGroupable groupable)
    {
      foreach(var installGroup in groupable.Groups.ToArray())
      {
        installGroup.Members.Remove(groupable);
      }
    }

    public static void RelinkGroups(this IGroupable groupable)
    {
      foreach(var installGroup in groupable.Groups.ToArray())
      {
        installGroup.Relink(groupable);
      }
    }
  }
}
