using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.Windows.TemplateSelectors
{
    /// <summary>
    /// Wrapper around a template selector
    /// </summary>
    public class CurrentTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the current template.
        /// </summary>
        public DataTemplate CurrentTemplate { get; set; }

        /// <summary>
        /// Gets or sets the empty template.
        /// </summary>
        public DataTemplate EmptyTemplate { get; set; }

        /// <summary>
        /// Defines the logic to get the correct datatemplate associated to the device type
        /// </summary>
        /// <param name="item">The item to bind to the <see cref="ComboBox"/></param>
        /// <param name="container">The directparent of the <paramref name="item"/></param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only null selects the empty template; every other item gets the current template.
            if (item == null)
                return EmptyTemplate;

            return CurrentTemplate;
        }
    }
}
