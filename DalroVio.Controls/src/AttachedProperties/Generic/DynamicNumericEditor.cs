/*
 * Declares two independent attached properties for any DependencyObject: CursorOver, a Cursor, and
 * TransparentStyle, a bool. Each has a static setter and getter over SetValue and GetValue.
 */
using System.Windows;
using System.Windows.Input;

namespace DalroVio.Controls.AttachedProperties.Generic
{
    public class DynamicNumericEditor
    {
        /// <summary>
        /// Unlike the null default of DynamicCursor, elements that never set this return the shared
        /// Cursors.ScrollAll instance from the metadata.
        /// </summary>
        public static readonly DependencyProperty CursorOverProperty = DependencyProperty.RegisterAttached("CursorOver", typeof(Cursor), typeof(DynamicNumericEditor), new PropertyMetadata(Cursors.ScrollAll));

        /// <summary>
        /// Defaults to false, so the bool cast in GetTransparentStyle gets a value even for
        /// elements that never set it.
        /// </summary>
        public static readonly DependencyProperty TransparentStyleProperty = DependencyProperty.RegisterAttached("TransparentStyle", typeof(bool), typeof(DynamicNumericEditor), new PropertyMetadata(false));

        public static void SetCursorOver(DependencyObject element, Cursor value) => element.SetValue(CursorOverProperty, value);

        public static Cursor GetCursorOver(DependencyObject element) => (Cursor)element.GetValue(CursorOverProperty);

        public static void SetTransparentStyle(DependencyObject element, bool value) => element.SetValue(TransparentStyleProperty, value);

        public static bool GetTransparentStyle(DependencyObject element) => (bool)element.GetValue(TransparentStyleProperty);
    }
}
