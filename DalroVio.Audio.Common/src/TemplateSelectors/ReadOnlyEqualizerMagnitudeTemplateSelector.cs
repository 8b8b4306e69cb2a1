/*
 * Finds the read-only magnitude-plot template for an IFilter item using keys of the form
 * DATA_{type}_readonly_magnitude in application resources, stepping up the base classes after each
 * miss. Anything else, including null, gets the base selector's result. Default is the shared
 * instance.
 */
using DalroVio.Audio.Common.Interfaces;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class ReadOnlyEqualizerMagnitudeTemplateSelector : DataTemplateSelector
    {
        private static ReadOnlyEqualizerMagnitudeTemplateSelector m_default;
        public static ReadOnlyEqualizerMagnitudeTemplateSelector Default
        {
            get { return m_default ?? (m_default = new ReadOnlyEqualizerMagnitudeTemplateSelector()); }
        }

        private ReadOnlyEqualizerMagnitudeTemplateSelector()
        {
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null)
            {
                Type baseType;
                Type equalizer = null;
                if (item is IFilter)
                {
                    baseType = typeof(IFilter);
                }
                else
                {
                    return base.SelectTemplate(item, container);
                }

                var type = item.GetType();
                // For a filter of type A.F the first key is DATA_A.F_readonly_magnitude. Later
                // keys replace the type with each base class name in turn.
                var typeName = "DATA_" + (equalizer == null ? type.ToString() : type + "_" + equalizer.ToString().Split('.').Last()) + "_readonly_magnitude";
                DataTemplate template;
                // Stepping continues only while the current type is assignable to IFilter, so the
                // first ancestor that is not a filter still gets one lookup. A null base type also
                // ends the search.
                while ((template = Application.Current.TryFindResource(typeName) as DataTemplate) == null && baseType.IsAssignableFrom(type))
                {
                    type = type.BaseType;
                    if (type == null)
                    {
                        break;
                    }
                    typeName = "DATA_" + (equalizer == null ? type.ToString() : type + "_" + equalizer.ToString().Split('.').Last()) + "_readonly_magnitude";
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
