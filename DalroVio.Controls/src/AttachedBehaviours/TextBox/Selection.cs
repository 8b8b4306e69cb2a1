/*
 * Gives a TextBox select-all-on-click: while AutoSelectOnFocusGot is true, a left mouse press on
 * an unfocused box selects all text, focuses the box and consumes the click. Setting the property
 * to false unhooks the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Controls.AttachedBehaviours.TextBox
{
	/// <summary>
	/// Attached property to select the contents of a textbox when the box gets focus.
	/// </summary>
	public static class Selection
    {
        /// <summary>
        /// Default false; the change callback adds or removes the mouse handler on TextBox targets
        /// only.
        /// </summary>
        public static readonly DependencyProperty AutoSelectOnFocusGotProperty =
            DependencyProperty.RegisterAttached("AutoSelectOnFocusGot", typeof(bool), typeof(Selection),
                new UIPropertyMetadata(false, OnAutoSelectOnFocusGotChanged));

        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.TextBox))]
        public static bool GetAutoSelectOnFocusGot(System.Windows.Controls.TextBox textBox)
        {
            return (bool)textBox.GetValue(AutoSelectOnFocusGotProperty);
        }

        public static void SetAutoSelectOnFocusGot(System.Windows.Controls.TextBox textBox, bool value)
        {
            textBox.SetValue(AutoSelectOnFocusGotProperty, value);
        }

        private static void OnAutoSelectOnFocusGotChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is System.Windows.Controls.TextBox textBox)
            {
                if ((bool)e.NewValue)
                    textBox.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
                else
                    textBox.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Clicks on an already focused box are ignored so the user can still place the caret or
        /// drag a selection.
        /// </summary>
        private static void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is System.Windows.Controls.TextBox textBox && !textBox.IsFocused)
            {
                textBox.SelectAll();
                textBox.Focus();
                // Consuming the press stops the TextBox's own mouse-down handling, which would
                // move the caret to the click point and drop the selection just made.
                e.Handled = true;
            }
        }
	}
}
