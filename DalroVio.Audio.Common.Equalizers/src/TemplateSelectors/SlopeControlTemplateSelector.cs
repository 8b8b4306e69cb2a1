/*
 * Chooses the slope-control template for the editable and read-only dual raised cosine shelf
 * filters by their shelf type. High and low boundary shelves get DATA_Boundary_slope, and every
 * other shelf type gets DATA_Common_slope.
 */
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities.Components.Base;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.TemplateSelectors
{
    public class SlopeControlTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var drcsFilter = item as DualRaisedCosineShelfFilter;
            var drcsReadOnlyFilter = item as DualRaisedCosineShelfReadOnlyFilter;
            // The lookup runs through the presenter, so it searches its element tree and then
            // application resources. Any other container goes straight to the base selector.
            var contentPresenter = container as ContentPresenter;

            var result = drcsFilter != null || drcsReadOnlyFilter != null;
            if (contentPresenter != null)
            {
                if (result)
                {
                    var templateType = "Common";
                    var type = drcsFilter != null ? drcsFilter.Type.EditableState : drcsReadOnlyFilter.Type.EditableState;
                    if (type == DualRaisedCosineShelfType.HighBoundaryShelfFilter ||
                        type == DualRaisedCosineShelfType.LowBoundaryShelfFilter)
                    {
                        templateType = "Boundary";
                    }

                    // A missing key yields null here and ends in the base selector below.
                    var template = contentPresenter.TryFindResource(string.Format("DATA_{0}_slope", templateType)) as DataTemplate;
                    if (template != null) return template;
                }
            }
            return base.SelectTemplate(item, container);
        }
    }
}
