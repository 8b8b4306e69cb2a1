/*
 * Adds no members; it only forwards the optional guid to RibbonItemContainer.
 */
namespace Armonia.UI.ViewModels.Ribbon
{
   using System;

   public class RibbonItemGroup : RibbonItemContainer
   {
      public RibbonItemGroup(Guid? guid = null) : base(guid)
      {
      }
   }
}
