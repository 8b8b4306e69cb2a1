/*
 * Selects a voltage display template for a processing-line view model.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.TemplateSelectors
{
    public class VoltageSourceSelector : DataTemplateSelector
    {
        public DataTemplate VoltageMeterTemplate { get; set; }
        public DataTemplate EmptyVoltageMeterTemplate { get; set; }
        public DataTemplate AdvVoltageTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A source selector line gets the meter template only when it has a VMeterPeak, and
            // the empty template otherwise.
            if (item is SourceSelectorSignalProcessingLineViewModel dataContext)
                return dataContext.VMeterPeak == null 
                    ? EmptyVoltageMeterTemplate 
                    : VoltageMeterTemplate;
            // Audio player lines get the advanced template; any other item, null included, gets
            // the empty template.
            return item is AudioPlayerProcessingLineViewModel 
                ? AdvVoltageTemplate 
                : EmptyVoltageMeterTemplate;
        }
    }
}
