/*
 * Picks a filter's button template from the application resources by type name, trying the item's
 * type first and then its base types. Non-filters and searches that find nothing fall back to the
 * default selection.
 */
using DalroVio.Audio.Models.Equalizers;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.TemplateSelectors
{
   public class FilterButtonsTemplateSelector : DataTemplateSelector
   {
      public override DataTemplate SelectTemplate(object item, DependencyObject container)
      {
         Type baseClass;

         if (item is Filter)
            baseClass = typeof(Filter);
         else
            return base.SelectTemplate(item, container);

         Type itemType = item.GetType();

         DataTemplate template;
         // Keys take the form "DATA_", then the full type name, then "_button".
         while ((template = Application.Current.TryFindResource("DATA_" + itemType + "_button") as DataTemplate) == null && baseClass.IsAssignableFrom(itemType) )
         {
            if (itemType == null)
               break;
            itemType = itemType.BaseType;
         }

         return template ?? base.SelectTemplate(item, container);

      }
   }
}
