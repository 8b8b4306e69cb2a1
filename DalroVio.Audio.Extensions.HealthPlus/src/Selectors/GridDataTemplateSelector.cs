/*
 * Picks a template for each item: an ArmoniaEvent with a non-null ArmoniaEventModel gets
 * ClickableTemplate, and everything else gets TextTemplate.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.HealthPlus.Selectors
{
   public class GridDataTemplateSelector : DataTemplateSelector
   {
      public DataTemplate ClickableTemplate { get; set; }
      public DataTemplate TextTemplate { get; set; }

      public override DataTemplate SelectTemplate(object item, DependencyObject container)
      {
         // A null item also fails this type pattern, so it falls back to TextTemplate.
         if (item is not Models.ArmoniaEvent me) return TextTemplate;
         if (me.ArmoniaEventModel == null) return TextTemplate;
         return ClickableTemplate;
      }
   }
}
