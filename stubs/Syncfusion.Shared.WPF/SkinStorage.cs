// Stand-in for Syncfusion.Windows.Shared.SkinStorage: the attached visual-style name of a Syncfusion control.
using System.Windows;

namespace Syncfusion.Windows.Shared
{
    public static class SkinStorage
    {
        public static readonly DependencyProperty VisualStyleProperty =
            DependencyProperty.RegisterAttached("VisualStyle", typeof(string), typeof(SkinStorage));

        public static void SetVisualStyle(DependencyObject element, string value)
        {
            element.SetValue(VisualStyleProperty, value);
        }

        public static string GetVisualStyle(DependencyObject element)
        {
            return (string)element.GetValue(VisualStyleProperty);
        }
    }
}
