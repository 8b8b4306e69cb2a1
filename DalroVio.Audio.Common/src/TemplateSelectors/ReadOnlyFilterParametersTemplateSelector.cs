/*
 * Finds the read-only parameters template under DATA_{full type name}_readonly_parameters in
 * application resources, trying each base class in turn after a miss. Default is the shared
 * instance, and null items go to the base selector.
 */
using DalroVio.Audio.Common.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class ReadOnlyFilterParametersTemplateSelector : DataTemplateSelector
    {
        private static ReadOnlyFilterParametersTemplateSelector m_default;
        public static ReadOnlyFilterParametersTemplateSelector Default
        {
            get { return m_default ?? (m_default = new ReadOnlyFilterParametersTemplateSelector()); }
        }

        private ReadOnlyFilterParametersTemplateSelector()
        {
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null)
            {
                var baseType = typeof(IFilter);
                var type = item.GetType();
                DataTemplate template;
                var typeName = "DATA_" + type + "_readonly_parameters";
                // Any non-null item gets one lookup under its own name, filter or not. The walk
                // upward proceeds only while the type is assignable to IFilter and stops early
                // when BaseType is null. For example, a filter C : B tries
                // DATA_C_readonly_parameters and then DATA_B_readonly_parameters.
                while ((template = Application.Current.TryFindResource(typeName) as DataTemplate) == null && baseType.IsAssignableFrom(type))
                {
                    type = type.BaseType;
                    if (type == null)
                    {
                        break;
                    }
                    typeName = "DATA_" + type + "_readonly_parameters";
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
