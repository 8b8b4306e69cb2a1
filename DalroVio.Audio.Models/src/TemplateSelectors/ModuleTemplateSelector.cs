/*
 * Finds a module's template in the application resources under "DATA_" plus its full type name,
 * retrying with each base type in turn.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;

namespace DalroVio.Audio.Models.TemplateSelectors
{
   public class ModuleTemplateSelector : DataTemplateSelector
   {
      public override DataTemplate SelectTemplate(object item, DependencyObject container)
      {
         if (item == null)
            return base.SelectTemplate(item, container);

         Type itemType = item.GetType();
         Type baseClass = typeof (Module);

         DataTemplate template;

         // The lookup, the type check and the step to the base type all happen in the condition,
         // so the loop body is empty; a null base type also ends the loop.
         while (
             (template = Application.Current.TryFindResource("DATA_" + itemType) as DataTemplate) == null &&
                baseClass.IsAssignableFrom(itemType) && (itemType = itemType.BaseType) != null)
            ;

         return template??base.SelectTemplate(item, container);
      }
   }
}
