using System.Windows;

namespace Armonia.UI.WorkspaceFrameworkIntegration
{
    /// <summary>
    /// Attached property that gives an element the keyboard focus when its bound value turns true (Armonia.Workspace's rooms
    /// navigator focuses the name box of the selected room this way).
    /// </summary>
    public static class FocusExtension
    {
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached(
            "IsFocused", typeof(bool), typeof(FocusExtension), new FrameworkPropertyMetadata(false, OnIsFocusedChanged));

        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        private static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is true && d is UIElement element)
                element.Focus();
        }
    }
}
