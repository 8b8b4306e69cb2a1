/*
 * Adds an attached Visibility property for grid columns, defaulting to Visible. Its change handler
 * collapses the column by setting Width to zero whenever the new value is Hidden or Collapsed. The
 * handler leaves Width as it is when the value returns to Visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.Extensions
{
    public static class ColumnDefinitionEx
    {
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.RegisterAttached(
                "Visibility", 
                typeof(Visibility), 
                typeof(ColumnDefinitionEx),(
                new FrameworkPropertyMetadata(
                    Visibility.Visible, 
                    OnVisibilityChanged)));


        [AttachedPropertyBrowsableForType(typeof(ColumnDefinition))]
        public static Visibility GetVisibility(ColumnDefinition obj)
        {
            return (Visibility)obj.GetValue(VisibilityProperty);
        }

        public static void SetVisibility(ColumnDefinition obj, Visibility value)
        {
            obj.SetValue(VisibilityProperty, value);
        }

        private static void OnVisibilityChanged(
            DependencyObject d, 
            DependencyPropertyChangedEventArgs e)
        {
            // Direct cast: attaching the property to anything other than a ColumnDefinition throws
            // InvalidCastException here when the value changes.
            var column = (ColumnDefinition)d;

            if ((Visibility)e.NewValue != Visibility.Visible)
            {
                // when changing to a non-visible value, set width to 0
                column.Width = new GridLength(0);
            }
        }
    }
}
