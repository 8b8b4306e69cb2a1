/*
 * Picks the slope editor template for a dual raised-cosine shelf filter, whether editable or
 * read-only. The template is searched for among the resources visible from the presenting
 * ContentPresenter. Boundary_IIR and Boundary_FIR types use "DATA_Boundary_slope", and every other
 * type uses "DATA_Common_slope". Other items, other containers, or a missing template fall back to
 * the base selector.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.DSP4.InputEqualizer;
using DalroVio.Audio.Models.InputEqualizer;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI.TemplateSelectors
{
    public class SlopeControlTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var fitem = item as DualRaisedCosineShelfFilter;
            var fitemReadOnly = item as DSP4DualRaisedCosineShelfReadOnlyFilter;
            var fcontainer = container as ContentPresenter;

            bool checked_types = fitem != null || fitemReadOnly != null;

            if (fcontainer != null && checked_types)
            {
                string template_postfix = "Common";

                // The editable filter is preferred. The read-only one is used only when fitem is
                // null, and checked_types ensures it is then non-null.
                DualRaisedCosineShelfType eState =
                    fitem != null ? fitem.Type.EditableState : fitemReadOnly.Type.EditableState;

                if (eState == DualRaisedCosineShelfType.Boundary_IIR ||
                    eState == DualRaisedCosineShelfType.Boundary_FIR)
                {
                    template_postfix = "Boundary";
                }

                // The key is built from the chosen postfix; for example, a Boundary_FIR filter
                // asks for "DATA_Boundary_slope". TryFindResource searches upward from the
                // container.
                DataTemplate resource = fcontainer.TryFindResource(string.Format("DATA_{0}_slope", template_postfix)) as DataTemplate;
                if (resource != null)
                {
                    return resource;
                }
            }
            return base.SelectTemplate(item, container);
        }
    }
}
