/*
 * Gives CurrentTemplate only to items of the source wrapper view-model type tested below and
 * EmptyTemplate to everything else. Null items get EmptyTemplate as well, because the is-test is
 * false for null.
 */
using DalroVio.Audio.Common.ViewModels.Sources;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class CurrentInputTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CurrentTemplate { get; set; }
        public DataTemplate EmptyTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if(item is DanteSourceWrapperViewModel == false)
            {
                return EmptyTemplate;
            }
            return CurrentTemplate;
        }
    }
}
