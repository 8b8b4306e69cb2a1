/*
 * Selects the voltage template for a processing line. Source selector lines get the meter template
 * when VMeterPeak is set and the empty one when it is not. Audio player lines get
 * AdvVoltageTemplate, and any other item gets the empty template.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.TemplateSelectors
{
    public class VoltageSourceSelector : DataTemplateSelector
    {
        public DataTemplate VoltageMeterTemplate { get; set; }
        public DataTemplate EmptyVoltageMeterTemplate { get; set; }
        public DataTemplate AdvVoltageTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is SourceSelectorSignalProcessingLineViewModel vm))
                return item is AudioPlayerProcessingLineViewModel ? AdvVoltageTemplate : EmptyVoltageMeterTemplate;

            return (vm.VMeterPeak != null) ? VoltageMeterTemplate : EmptyVoltageMeterTemplate;
        }
    }
}
