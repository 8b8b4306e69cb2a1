/*
 * Picks NotNullTemplate only for an AudioChannelWrapper whose Impedance is set; a wrapper without
 * impedance, a null item or any other type all get NullTemplate.
 */
using DalroVio.Audio.Extensions.SystemList.Models;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.SystemList.TemplateSelectors
{
    public class ImpedanceTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NullTemplate { get; set; }
        public DataTemplate NotNullTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is AudioChannelWrapper channel && channel.Impedance != null) return NotNullTemplate;
            return NullTemplate;
        }
    }
}
