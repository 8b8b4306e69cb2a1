/*
 * Looks up a parameters template keyed by the item's full type name. It moves up to base types
 * until a template is found or the type is no longer a Filter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Equalizers;

namespace DalroVio.Audio.Models.TemplateSelectors
{
   public class FilterParametersTemplateSelector : DataTemplateSelector
   {
      public override DataTemplate SelectTemplate(object item, DependencyObject container)
      {
         if (item != null)
         {

            Type baseClass = typeof(Filter);

            Type itemType = item.GetType();
            DataTemplate template;
            // An item that is not a Filter still gets one lookup under its own type before the
            // loop stops.
            while ((template = Application.Current.TryFindResource("DATA_" + itemType + "_parameters") as DataTemplate) == null && baseClass.IsAssignableFrom(itemType)) 
               itemType = itemType.BaseType;

            if (template != null)
               return template;
         }
         return base.SelectTemplate(item, container);
      }
   }
}
