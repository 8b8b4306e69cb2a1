/*
 * Chooses between two settable templates on presence alone: a null item gets EmptyTemplate, and
 * any other item gets CurrentTemplate, whatever its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class CurrentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CurrentTemplate { get; set; }
        public DataTemplate EmptyTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return item == null ? EmptyTemplate : CurrentTemplate;
        }
    }
}
