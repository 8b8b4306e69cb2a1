/*
 * Picks the row template for an audio channel wrapper by the kind of its Mute component. A Mute
 * implementing IEditableMultiComponent gets the multi template and any other wrapper gets the
 * single one. Items that are not wrappers fall back to the base selector.
 */
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Entities.Components;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.SystemList.Selectors
{
    public class ComponentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate IEditableComponentTemplate { get; set; }
        public DataTemplate IEditableMultiComponentTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is AudioChannelWrapper channel)) return base.SelectTemplate(item, container);
            if (channel.Mute is IEditableMultiComponent) return IEditableMultiComponentTemplate;
            return IEditableComponentTemplate;
        }
    }
}
