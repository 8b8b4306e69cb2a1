/*
 * Picks the magnitude-plot DataTemplate for a filter or an equalizer wrapper. It builds a resource
 * key from the item's runtime type and looks it up in application resources, walking up the class
 * hierarchy until a template is found. Other code reaches the selector only through the shared
 * Instance, because the constructor is private. Items of any other kind, and null, fall through to
 * the default DataTemplateSelector behaviour.
 */
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class EqualizerMagnitudeTemplateSelector : DataTemplateSelector
    {
        private static EqualizerMagnitudeTemplateSelector m_instance;

        public static EqualizerMagnitudeTemplateSelector Instance
        {
            get { return m_instance ?? (m_instance = new EqualizerMagnitudeTemplateSelector()); }
        }

        private EqualizerMagnitudeTemplateSelector()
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
                else if (item is EqualizerWrapper)
                {
                    baseType = typeof(EqualizerWrapper);
                    equalizer = ((EqualizerWrapper)item).Equalizer.GetType();
                }
                else
                {
                    return base.SelectTemplate(item, container);
                }

                var type = item.GetType();
                // A wrapper's key adds the last dot-separated segment of the wrapped equalizer's
                // type name: wrapper A.W around X.Y.Eq gives DATA_A.W_Eq_magnitude, while filter
                // A.F gives DATA_A.F_magnitude.
                var typeName = "DATA_" + (equalizer == null ? type.ToString() : type + "_" + equalizer.ToString().Split('.').Last()) + "_magnitude";
                DataTemplate template;
                // Each miss moves to the base class while the current type is still assignable to
                // the chosen base type, so the first ancestor outside it is still tried once. The
                // equalizer suffix stays the same at every step.
                while ((template = Application.Current.TryFindResource(typeName) as DataTemplate) == null && baseType.IsAssignableFrom(type))
                {
                    type = type.BaseType;
                    if (type == null)
                    {
                        break;
                    }
                    typeName = "DATA_" + (equalizer == null ? type.ToString() : type + "_" + equalizer.ToString().Split('.').Last()) + "_magnitude";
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
