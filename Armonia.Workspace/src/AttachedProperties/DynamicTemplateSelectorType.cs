using System.Windows;

namespace Armonia.Workspace.AttachedProperties
{
    /// <summary>
    /// Names, on the element that hosts a state's button bar, which bar it is ("top" and the like);
    /// the buttons template selector reads it to build the template key. Unset, it is empty and the
    /// selector shows no buttons.
    /// </summary>
    public static class DynamicTemplateSelectorType
    {
        public static readonly DependencyProperty TemplateSelectorTypeProperty =
            DependencyProperty.RegisterAttached("TemplateSelectorType", typeof(string), typeof(DynamicTemplateSelectorType), new PropertyMetadata(string.Empty));

        public static string GetTemplateSelectorType(DependencyObject element)
        {
            return (string)element.GetValue(TemplateSelectorTypeProperty);
        }

        public static void SetTemplateSelectorType(DependencyObject element, string value)
        {
            element.SetValue(TemplateSelectorTypeProperty, value);
        }
    }
}
