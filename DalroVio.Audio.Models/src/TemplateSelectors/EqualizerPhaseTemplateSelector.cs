/*
 * Picks the phase view template for filters and equalizer wrappers from the application resources.
 * The search starts at the item's own type and moves up through its base types. For wrappers,
 * every key tried also carries the short type name of the wrapped equalizer. Other items, and
 * searches that find nothing, get the default selection.
 */
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Audio.Models.Equalizers;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.TemplateSelectors
{
   public class EqualizerPhaseTemplateSelector : DataTemplateSelector
   {
      public override DataTemplate SelectTemplate(object item, DependencyObject container)
      {
         if (item != null)
         {

            Type baseClass;
            Type baseEqualizerClass = null;

            if (item is Filter)
               baseClass = typeof(Filter);
            else if (item is EqualizerWrapper) {
               baseClass = typeof(EqualizerWrapper);
               // Read once and kept for the whole search, so only the wrapper part of the key
               // changes as the search walks up the types.
               baseEqualizerClass = ((EqualizerWrapper) item).Equalizer.GetType();
            } else
               return base.SelectTemplate(item, container);

            Type itemType = item.GetType();
            // For a wrapper, the key is its full type name, an underscore, then the equalizer's
            // type name with the namespace cut off.
            string resourceName = baseEqualizerClass == null ? itemType.ToString() : itemType + "_" + baseEqualizerClass.ToString().Split('.').Last();

            DataTemplate template;
            // Each miss moves to the base type, and the search ends on a hit or once the current
            // type no longer derives from baseClass.
            while ( (template = Application.Current.TryFindResource("DATA_"+resourceName+"_phase") as DataTemplate) == null && baseClass.IsAssignableFrom(itemType) )
            {
               itemType = itemType.BaseType;
               resourceName = baseEqualizerClass == null ? itemType.ToString() : itemType + "_" + baseEqualizerClass.ToString().Split('.').Last();
            }

            if (template != null)
               return template;
         }
         return base.SelectTemplate(item, container);
      }
   }
}
