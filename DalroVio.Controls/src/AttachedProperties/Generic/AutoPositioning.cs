/*
 * Registers an Ignore flag, false by default, that can be attached to any element and read back
 * with GetIgnore; nothing in this class acts on the value itself.
 */
using System.Windows;
using System.Windows.Controls;


namespace DalroVio.Controls.AttachedProperties.Generic
{
    public static class AutoPositioning
    {
        public static readonly DependencyProperty IgnoreProperty =
            DependencyProperty.RegisterAttached("Ignore", typeof(bool), typeof(AutoPositioning), new PropertyMetadata(false));

        public static void SetIgnore(DependencyObject element, bool value)
        {
            element.SetValue(IgnoreProperty, value);
        }

        public static bool GetIgnore(DependencyObject element)
        {
            return (bool)element.GetValue(IgnoreProperty);
        }
    }
}
