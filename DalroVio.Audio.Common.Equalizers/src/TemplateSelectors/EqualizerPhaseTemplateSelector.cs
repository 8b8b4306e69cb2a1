/*
 * Chooses the phase-plot DataTemplate for a filter or an equalizer wrapper by looking up a
 * type-derived key in application resources. After each miss it retries with the base class name.
 * Outside code gets the selector only via Instance. Null items and items that are neither kind use
 * the base DataTemplateSelector result.
 */
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class EqualizerPhaseTemplateSelector : DataTemplateSelector
    {
        private static EqualizerPhaseTemplateSelector m_instance;

        public static EqualizerPhaseTemplateSelector Instance
        {
            get { return m_instance ?? (m_instance = new EqualizerPhaseTemplateSelector()); }
        }

        private EqualizerPhaseTemplateSelector()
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
                // For filter A.F the first key is DATA_A.F_phase. For wrapper A.W holding
                // equalizer X.Y.Eq, only the last name segment is appended, giving
                // DATA_A.W_Eq_phase.
                var typeName = "DATA_" + (equalizer == null ? type.ToString() : type + "_" + equalizer.ToString().Split('.').Last()) + "_phase";
                DataTemplate template;
                // The walk continues only while the current type is assignable to the chosen base
                // type, so one lookup still happens for the first ancestor outside it. A null base
                // type also ends the search with no template.
                while ((template = Application.Current.TryFindResource(typeName) as DataTemplate) == null && baseType.IsAssignableFrom(type))
                {
                    type = type.BaseType;
                    if (type == null)
                    {
                        break;
                    }
                    typeName = "DATA_" + (equalizer == null ? type.ToString() : type + "_" + equalizer.ToString().Split('.').Last()) + "_phase";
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
