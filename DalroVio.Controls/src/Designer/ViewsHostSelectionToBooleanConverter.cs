/*
 * Binding converter that reports whether the selection in the DesignerBox holding the bound
 * element is made of items whose Content implements ICanBePreferred. Their Preferred state is not
 * checked.
 */
using DalroVio.Entities.Interfaces;
using DalroVio.Windows;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Controls.Designer
{
    public class ViewsHostSelectionToBooleanConverter : IValueConverter
    {
        public static ViewsHostSelectionToBooleanConverter Default => Instancer._Instance;
        private static class Instancer
        {
            internal static readonly ViewsHostSelectionToBooleanConverter _Instance = new ViewsHostSelectionToBooleanConverter();
        }
        private ViewsHostSelectionToBooleanConverter() { }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            UIElement inputElement = value as UIElement;
            if (inputElement is null)
                return Binding.DoNothing;
            // Returns DoNothing, which leaves the target unchanged, when the value is not a
            // UIElement or no DesignerBox is found above it.
            var designerBox = VisualTreeHelper.FindUp<DesignerBox>(inputElement).FirstOrDefault();
            if (designerBox is null)
                return Binding.DoNothing;
            // Example: one selected control whose content implements ICanBePreferred gives true.
            // An empty selection gives false, and selected items that are not ContentControls are
            // skipped.
            return designerBox.SelectedItems.OfType<ContentControl>().Any() && designerBox.SelectedItems.OfType<ContentControl>()
                .Select(contentControl => contentControl.Content as ICanBePreferred).All(v => v is not null);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
