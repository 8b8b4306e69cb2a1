/*
 * Chooses between two values supplied by the caller, depending on whether every selected item in
 * the DesignerBox holding the bound element has an editable Preferred state. The binding parameter
 * must be an object array. Its first element is returned when the check passes and its second
 * otherwise.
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
    public class SetPreferredHostToIconConverter : IValueConverter
    {
        public static SetPreferredHostToIconConverter Default => Instancer._Instance;
        private static class Instancer
        {
            internal static readonly SetPreferredHostToIconConverter _Instance = new SetPreferredHostToIconConverter();
        }
        private SetPreferredHostToIconConverter() { }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            UIElement inputElement = value as UIElement;
            if (inputElement is null)
                return Binding.DoNothing;
            // A parameter that is not an array makes this cast throw. A null or one-element array
            // yields DoNothing, and elements after the second are ignored.
            object[] values = (object[])parameter;
            if (values is null || values.Length < 2)
                return Binding.DoNothing;
            var designerBox = VisualTreeHelper.FindUp<DesignerBox>(inputElement).FirstOrDefault();
            if (designerBox is null)
                return Binding.DoNothing;
            // Example: two selected ContentControls whose contents both have editable Preferred
            // give values[0]. An empty selection, or any content not implementing ICanBePreferred,
            // gives values[1].
            return designerBox.SelectedItems.OfType<ContentControl>().Any() && designerBox.SelectedItems.OfType<ContentControl>()
                .Select(contentControl => contentControl.Content as ICanBePreferred).All(v => v is not null && v.Preferred.EditableState)
                ? values[0] : values[1];
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
