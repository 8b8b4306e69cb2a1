/*
 * Code-behind for a way-description editor shown in an overlay. It works like the speaker details
 * editor. On load it focuses the description box, and focusing it selects all of its text. The
 * first click on an unfocused box only focuses it, so the selection survives. Return re-enables
 * the main area and hides the "WayDetailsControlOverlay" overlay.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DalroVio.Controls.Decorators;
using Key = System.Windows.Input.Key;

namespace DalroVio.Audio.Models.Torvaza.Views
{
    public partial class WayDetailsControl : UserControl
    {
        public WayDetailsControl()
        {
            InitializeComponent();
        }

        private void WayDescTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = e.OriginalSource as TextBox;
            if (textBox != null)
                textBox.SelectAll();
        }

        /// <summary>
        /// Marking the first click handled stops the mouse press from placing the caret and
        /// clearing the select-all.
        /// </summary>
        private void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            // find the clicked element
            DependencyObject parent = e.OriginalSource as UIElement;

            // iteratively traverse the visual tree
            while (parent != null && !(parent is TextBox))
                parent = VisualTreeHelper.GetParent(parent);

            if (parent != null)
            {
                var textBox = (TextBox)parent;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    // if the textBox is not yet focused, give it the focus and
                    // stop further processing of this click event.
                    textBox.Focus();
                    e.Handled = true;
                }
            }
        }

        private void WayDescTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The main area is re-enabled before the overlay is hidden.
                Disabler.Enable.Execute("internalRoutingMainOverlay", this);
                Overlay.TryHideOverlay(this, "WayDetailsControlOverlay");
            }
        }

        private void WayDetailsControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.WayDescTextBox.Focus();
        }
    }
}
