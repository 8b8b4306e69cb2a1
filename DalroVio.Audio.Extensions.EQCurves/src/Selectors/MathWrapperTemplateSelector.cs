#region Using Directives

using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.EQCurves.Model;
using DalroVio.Audio.Extensions.EQCurves.Views;
using DalroVio.Windows;

#endregion

namespace DalroVio.Audio.Extensions.EQCurves.Selectors
{
    /// <summary>
    /// Resource Dictionary Selector for items on the math controls on the eq curve ui.
    /// </summary>
    public class MathWrapperTemplateSelector : DataTemplateSelector
    {

        #region DataTemplateSelector members

        /// <summary>
        /// Selects a template based on the item type.
        /// </summary>
        /// <param name="item">Item to select a template for.</param>
        /// <param name="container">The element that the template should relate to.</param>
        /// <returns>The selected data template.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Find our parent view.
            var parentView = VisualTreeHelper.FindParent<MathPopoverView>(container);

            // Resources come only from the enclosing MathPopoverView, so items shown outside it
            // get the base template.
            if (item == null || parentView == null) return base.SelectTemplate(null, container);

            // Items of any other type, or keys missing from the view, give null here and fall
            // through to the base selector.
            var dataTemplate = item is MathFolderWrapper
                ? parentView.TryFindResource("DATA_MathFolderWrapper") as DataTemplate
                : item is MathCurveWrapper
                    ? parentView.TryFindResource("DATA_MathCurveWrapper") as DataTemplate
                    : null;

            return dataTemplate ?? base.SelectTemplate(item, container);
        }

        #endregion
    }
}
