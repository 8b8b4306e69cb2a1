/*
 * Chooses the slope editor template for a dual raised cosine shelf filter, either editable or KDSP
 * read-only. LowPass_Single and LowPass_Double use "DATA_Boundary_slope", and every other type
 * uses "DATA_Common_slope". The lookup starts from the ContentPresenter's resource scope. Anything
 * else, including a missing resource, goes to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Models.KDSPSeries.InputEqualizer;

namespace DalroVio.Audio.Models.KSeries.TemplateSelectors
{
    public class SlopeControlTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DualRaisedCosineShelfFilter filter = item as DualRaisedCosineShelfFilter;
            KDSPDualRaisedCosineShelfReadOnlyFilter kDSPFilter = item as KDSPDualRaisedCosineShelfReadOnlyFilter;
            
            ContentPresenter presenter = container as ContentPresenter;
            if (presenter != null && (filter != null || kDSPFilter != null))
            {
                string prefixName = "Common";
                // If both casts succeed, the editable filter's type wins.
                DualRaisedCosineShelfType type = filter != null ? filter.Type.EditableState : kDSPFilter.Type.EditableState;

                if (type == DualRaisedCosineShelfType.LowPass_Single ||
                    type == DualRaisedCosineShelfType.LowPass_Double)
                {
                    prefixName = "Boundary";
                }

                // Example: LowPass_Double sets the prefix to "Boundary", so the key becomes
                // "DATA_Boundary_slope".
                DataTemplate template = presenter.TryFindResource(string.Format("DATA_{0}_slope", prefixName)) as DataTemplate;
                if (template != null)
                {
                    return template;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
