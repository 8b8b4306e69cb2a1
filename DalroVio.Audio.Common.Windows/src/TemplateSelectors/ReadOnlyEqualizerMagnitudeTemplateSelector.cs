/*
 * Picks a read-only magnitude DataTemplate for equalizer filter items by looking up application
 * resources keyed on the item's runtime type. If no resource matches the exact type, it walks up
 * the base-type chain. When nothing is found, or the item is not an IFilter, it defers to the base
 * selector.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.Windows.TemplateSelectors
{
    public class ReadOnlyEqualizerMagnitudeTemplateSelector : DataTemplateSelector
    {
        private static ReadOnlyEqualizerMagnitudeTemplateSelector m_default;

        public static ReadOnlyEqualizerMagnitudeTemplateSelector Default
        {
            get
            {
                // The instance is created on the first read and reused afterwards. The private
                // constructor makes this property the only way to get one.
                if(m_default == null)
                    m_default = new ReadOnlyEqualizerMagnitudeTemplateSelector();
                return m_default;
            }
        }

        ///<summary>
        ///Constructor
        ///</summary>
        private ReadOnlyEqualizerMagnitudeTemplateSelector()
        {
        }

        ///<summary>
        ///Select the template based on the type supplied
        ///</summary>
        ///<param name="item">The source item</param>
        ///<param name="container">The item's container</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if(item != null)
            {
                Type baseFilterType, filterType = null;
                // Only IFilter items get a template search. Any other item goes straight to the
                // base selector.
                if(item is DalroVio.Audio.Common.Equalizers.Interfaces.IFilter)
                    baseFilterType = typeof(DalroVio.Audio.Common.Equalizers.Interfaces.IFilter);
                else
                    return base.SelectTemplate(item, container);

                DataTemplate template;
                Type itemType = item.GetType();
                // Type.ToString yields the namespace-qualified type name, so resource keys must
                // use full names.
                string name;
                if(filterType != null)
                    name = itemType + "_" + filterType.ToString().Split('.').Last();
                else
                    name = "" + itemType;
                // Example: a Ns.PeakFilter deriving from Ns.FilterBase tries
                // DATA_Ns.PeakFilter_readonly_magnitude, then
                // DATA_Ns.FilterBase_readonly_magnitude. The first base type that no longer
                // implements IFilter still gets one lookup before the loop stops.
                while((template = Application.Current.TryFindResource("DATA_" + name + "_readonly_magnitude") as DataTemplate) == null && baseFilterType.IsAssignableFrom(itemType))
                {
                    itemType = itemType.BaseType;
                    // Going past System.Object ends the search without a template.
                    if(itemType == null)
                        break;
                    if(filterType != null)
                        name = itemType + "_" + filterType.ToString().Split('.').Last();
                    else
                        name = "" + itemType;
                }
                if(template != null)
                    return template;
            }
            // Items that are null or unmatched reach here, and WPF's base selector returns null
            // for them.
            return base.SelectTemplate(item, container);
        }
    }

}
