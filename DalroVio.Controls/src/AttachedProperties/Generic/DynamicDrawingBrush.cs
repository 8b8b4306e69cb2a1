/*
 * Defines a FirstColor attached property that holds a SolidColorBrush on any DependencyObject and
 * is null until assigned. The static getter and setter wrap GetValue and SetValue so markup can
 * read and assign it.
 */
using System.Windows;
using System.Windows.Media;

namespace DalroVio.Controls.AttachedProperties.Generic
{
    public class DynamicDrawingBrush
    {
        public static readonly DependencyProperty FirstColorProperty = DependencyProperty.RegisterAttached("FirstColor", typeof(SolidColorBrush), typeof(DynamicDrawingBrush), new PropertyMetadata(null));

        public static SolidColorBrush GetFirstColor(DependencyObject element) => (SolidColorBrush)element.GetValue(FirstColorProperty);

        public static void SetFirstColor(DependencyObject element, SolidColorBrush value) => element.SetValue(FirstColorProperty, value);
    }
}
