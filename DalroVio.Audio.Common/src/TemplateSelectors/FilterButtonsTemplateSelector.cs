/*
 * Finds the button template for an IFilter item by looking up DATA_{full type name}_button in
 * application resources. After each miss it retries with the base class while the type still
 * implements IFilter. The selector is reached only through Instance.
 */
using DalroVio.Audio.Common.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class FilterButtonsTemplateSelector : DataTemplateSelector
    {
        private static FilterButtonsTemplateSelector m_instance;

        public static FilterButtonsTemplateSelector Instance
        {
            get { return m_instance ?? (m_instance = new FilterButtonsTemplateSelector()); }
        }

        private FilterButtonsTemplateSelector()
        {
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Type baseType;
            // Null and non-filter items fail this test and go to the base selector.
            if (item is IFilter)
            {
                baseType = typeof(IFilter);
            }
            else
            {
                return base.SelectTemplate(item, container);
            }

            var type = item.GetType();
            var typeName = "DATA_" + type + "_button";
            DataTemplate template;
            // For class C : B, where B implements IFilter and derives from object, this tries
            // DATA_C_button, then DATA_B_button, then DATA_System.Object_button, and then stops.
            while ((template = Application.Current.TryFindResource(typeName) as DataTemplate) == null && baseType.IsAssignableFrom(type))
            {
                if (type == null)
                {
                    break;
                }
                type = type.BaseType;
                typeName = "DATA_" + type + "_button";
            }

            return template ?? base.SelectTemplate(item, container);
        }
    }
}
