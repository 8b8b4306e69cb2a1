#region Using Directives

using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.EQCurves.Model;
using DalroVio.Audio.Extensions.EQCurves.Views;
using DalroVio.Audio.Windows;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Windows;

#endregion

namespace DalroVio.Audio.Extensions.EQCurves.Selectors
{
    /// <summary>
    /// Resource Dictionary Selector for listbox items on the eq curves UI.
    /// </summary>
    public class ListItemTemplateSelector : DataTemplateSelector
    {
        #region DataTemplateSelector Members

        /// <summary>
        /// Selects a template based on the item type.
        /// </summary>
        /// <param name="item">Item to select a template for.</param>
        /// <param name="container">The element that the template should relate to.</param>
        /// <returns>The selected data template.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Find our parent view.
            var parentView = VisualTreeHelper.FindParent<Views.EQCurves>(container);

            // Without an item or an enclosing EQCurves view there are no resources to search, so
            // the base selector is asked with a null item.
            if (item == null || parentView == null) return base.SelectTemplate(null, container);

            // Choose the correct DataTemplate.
            var dataTemplate = item is FolderListItem
                ? parentView.TryFindResource("DATA_FolderListItem") as DataTemplate
                : item is CurveListItem
                    ? parentView.TryFindResource("DATA_CurveListItem") as DataTemplate
                    : item is ICustomCurve
                        ? parentView.TryFindResource("DATA_CustomCurve_" + (((ICustomCurve)item).IsSpectrum
                            ? "Spectrum"
                            : "Transfer") + (item is ILiveCurve ? "Live" : "")) as DataTemplate
                        : null;

            // A missing resource or an unknown item type falls back to the base selector.
            return dataTemplate ?? base.SelectTemplate(item, container);
        }

        #endregion
    }
}
