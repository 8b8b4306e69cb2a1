/*
 * Picks NullTemplate when the bound item is null and NotNullTemplate for any other item, without
 * looking at the item's type.
 */
using DalroVio.Entities.Components;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.SystemList.TemplateSelectors
{
    public class GenericTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NullTemplate { get; set; }
        public DataTemplate NotNullTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return NullTemplate;
            return NotNullTemplate;
        }
    }
}
