/*
 * Chooses between two templates set from outside for source overview items. The basic template is
 * used only when the item is a source selector line view model whose root model both offers basic
 * source selection and does not support amplifier settings. Every other case gets DefaultTemplate.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.TemplateSelectors
{
    public class SourceOverviewTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BasicAndNoAmpliSettingsTemplate { get; set; }
        public DataTemplate DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is SourceSelectorSignalProcessingLineViewModel vm))
                return DefaultTemplate;

            if (!(vm.RootEntity.Model is IHaveBasicSourceSelection sourceSelection))
                return DefaultTemplate;

            if (!(sourceSelection is IDoNotSupportAmplifierSettings))
                return DefaultTemplate;

            return BasicAndNoAmpliSettingsTemplate;
        }
    }
}
