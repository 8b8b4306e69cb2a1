using DalroVio.Audio.Common.Windows.ViewModels.Sources;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.Windows.TemplateSelectors
{
    /// <summary>
    /// Wrapper around a templateSelector for different USB/Dante <see cref="ISourceWrapperViewModel"/> types
    /// </summary>
    public class BackupStrategySourceWrapperTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Defines the logic to get the correct datatemplate associated to the device type
        /// </summary>
        /// <param name="item">The item to bind to the <see cref="ComboBox"/></param>
        /// <param name="container">The directparent of the <paramref name="item"/></param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
                return base.SelectTemplate(null, container);
            // Templates are looked up by the item's type as resource key, starting from the
            // nearest parent UserControl.
            var userControl = container.FindParent<UserControl>();
            if (userControl == null)
                return base.SelectTemplate(item, container);
            // May return null when no template is keyed by the item's type.
            return userControl.TryFindResource<DataTemplate>(item.GetType());
        }
    }
}
