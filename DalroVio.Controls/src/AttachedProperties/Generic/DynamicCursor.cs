/*
 * Registers a Cursor-typed attached property that any DependencyObject can carry, null until set.
 * The static pair reads and writes it through GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Input;

namespace DalroVio.Controls.AttachedProperties.Generic
{
    public class DynamicCursor
    {
        public static readonly DependencyProperty CursorProperty = DependencyProperty.RegisterAttached("Cursor", typeof(Cursor), typeof(DynamicCursor), new PropertyMetadata(null));

        public static Cursor GetCursor(DependencyObject element) => (Cursor)element.GetValue(CursorProperty);

        public static void SetCursor(DependencyObject element, Cursor value) => element.SetValue(CursorProperty, value);
    }
}
