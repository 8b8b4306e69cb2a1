/*
 * Binding converter that reports whether the selection in the DesignerBox holding the bound
 * element has editable polarity. It searches up from the element for the first DesignerBox and
 * checks that box's SelectedItems. One shared, lazily created instance is exposed through Default.
 */
using DalroVio.Entities;
using DalroVio.Windows;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
namespace DalroVio.Controls.Designer
{
    public class SelectionPolarityToBooleanConverter : IValueConverter
    {
        public static SelectionPolarityToBooleanConverter Default => Instancer._Instance;
        private static class Instancer
        {
            internal static readonly SelectionPolarityToBooleanConverter _Instance = new SelectionPolarityToBooleanConverter();
        }
        private SelectionPolarityToBooleanConverter() { }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns DoNothing, which leaves the target unchanged, when the value is not a
            // UIElement or no DesignerBox is found above it.
            UIElement inputElement = value as UIElement;
            if (inputElement is null)
                return Binding.DoNothing;
            var designerBox = VisualTreeHelper.FindUp<DesignerBox>(inputElement).FirstOrDefault();
            if (designerBox is null)
                return Binding.DoNothing;
            // True only when at least one ContentControl is selected and each one's Content
            // implements ICanManagePolarity with every provider's Polarity editable; selected
            // items that are not ContentControls are skipped. Example: two selected controls, one
            // whose content lacks the interface, give false. A content with no providers counts as
            // editable.
            return designerBox.SelectedItems.OfType<ContentControl>().Any()
                && designerBox.SelectedItems.OfType<ContentControl>().Select(contentControl => contentControl.Content as ICanManagePolarity)
                .All(polarityManger => polarityManger is not null && polarityManger.PolarityProviders.All(x => x.Polarity.EditableState));
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
