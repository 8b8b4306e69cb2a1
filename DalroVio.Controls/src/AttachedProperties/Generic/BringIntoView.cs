/*
 * Scrolls an element into view from XAML or a binding: setting ToggleBringIntoView to true calls
 * BringIntoView on that element.
 */
using System.Windows;
using System.Windows.Controls;


namespace DalroVio.Controls.AttachedProperties.Generic
{
    public static class BringIntoView
    {
        public static readonly DependencyProperty ToggleBringIntoViewProperty =
            DependencyProperty.RegisterAttached("ToggleBringIntoView", typeof(bool), typeof(BringIntoView),
                new PropertyMetadata(false, onToggleBringIntoViewChanged));

        /// <summary>
        /// Acts only when the value becomes true, so to scroll again it must first go back to
        /// false; objects that are not a FrameworkElement are ignored without error.
        /// </summary>
        private static void onToggleBringIntoViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var element = d as FrameworkElement;
                element?.BringIntoView();
            }
        }

        public static bool GetToggleBringIntoView(DependencyObject element)
        {
            return (bool)element.GetValue(ToggleBringIntoViewProperty);
        }

        public static void SetToggleBringIntoView(DependencyObject element, bool value)
        {
            element.SetValue(ToggleBringIntoViewProperty, value);
        }
    }
}
