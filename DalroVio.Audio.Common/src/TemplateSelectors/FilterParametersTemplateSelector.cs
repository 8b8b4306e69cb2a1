/*
 * Selects the parameter-editing template for an IFilter item from application resources, walking
 * the class hierarchy from the runtime type upward. There are two shared instances: Default looks
 * for keys ending in _parameters, and NotFlipped looks for keys ending in
 * _notflipvertically_parameters.
 */
using DalroVio.Audio.Common.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class FilterParametersTemplateSelector : DataTemplateSelector
    {
        private readonly bool m_isFlippedVertically;

        private static FilterParametersTemplateSelector m_default;
        public static FilterParametersTemplateSelector Default
        {
            get { return m_default ?? (m_default = new FilterParametersTemplateSelector(isFlippedVertically: true)); }
        }

        private static FilterParametersTemplateSelector m_notFlipped;
        public static FilterParametersTemplateSelector NotFlipped
        {
            get { return m_notFlipped ?? (m_notFlipped = new FilterParametersTemplateSelector(isFlippedVertically: false)); }
        }

        private FilterParametersTemplateSelector(bool isFlippedVertically)
        {
            m_isFlippedVertically = isFlippedVertically;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null)
            {
                var baseType = typeof(IFilter);
                var type = item.GetType();
                DataTemplate template = null;
                var paramsName = m_isFlippedVertically ? "_parameters" : "_notflipvertically_parameters";
                // The type and interface checks run before each lookup, so only classes
                // implementing IFilter are ever tried. For filters C : B, with B : object, Default
                // tries DATA_C_parameters, then DATA_B_parameters, and stops at object. A
                // non-filter item gets no lookup at all.
                while (type != null && baseType.IsAssignableFrom(type) && (template = Application.Current.TryFindResource("DATA_" + type + paramsName) as DataTemplate) == null)
                {
                    type = type.BaseType;
                }

                if (template != null)
                {
                    return template;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
