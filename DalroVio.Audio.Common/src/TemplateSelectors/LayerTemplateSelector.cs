/*
 * Picks a layer template keyed DATA_{full type name}, with no suffix, from application resources.
 * After each miss it moves to the base class while the type still implements ILayer. Default is
 * the single shared instance.
 */
using DalroVio.Audio.Common.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class LayerTemplateSelector : DataTemplateSelector
    {
        private static LayerTemplateSelector m_default;
        public static LayerTemplateSelector Default
        {
            get { return m_default ?? (m_default = new LayerTemplateSelector()); }
        }

        private LayerTemplateSelector()
        {
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return base.SelectTemplate(null, container);

            var baseType = typeof(ILayer);
            var type = item.GetType();
            DataTemplate template;
            // The lookup runs before the checks, so any non-null item gets one attempt under its
            // own type name even when it is not an ILayer.
            while ((template = Application.Current.TryFindResource("DATA_" + type) as DataTemplate) == null && baseType.IsAssignableFrom(type) && type != null)
            {
                type = type.BaseType;
            }

            return template ?? base.SelectTemplate(item, container);
        }
    }
}
