/*
 * Finds the nearest UserControl above the container and asks it, through the extension helper, for
 * a DataTemplate keyed by the item's runtime type. Null items, or containers without such an
 * ancestor, use the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class BackupStrategySourceWrapperTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return base.SelectTemplate(null, container);

            UserControl host = VisualTreeHelper.FindParent<UserControl>(container, null, -1);
            if (host == null) return base.SelectTemplate(item, container);

            return host.TryFindResource<DataTemplate>(item.GetType(), true);
        }
    }
}
