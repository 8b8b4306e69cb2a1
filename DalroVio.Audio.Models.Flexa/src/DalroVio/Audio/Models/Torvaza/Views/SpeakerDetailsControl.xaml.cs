/*
 * Code-behind for a speaker details editor shown in an overlay. On load it focuses the brand box.
 * Focusing a text box selects all of its text, and the first click on an unfocused box only
 * focuses it, so the selection survives. Return re-enables the main area and hides the overlay.
 * The application box rejects typed characters that are not valid in file names, plus '#'.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DalroVio.Controls.Decorators;

namespace DalroVio.Audio.Models.Torvaza.Views
{
    public partial class SpeakerDetailsControl : UserControl
    {
        public SpeakerDetailsControl()
        {
            InitializeComponent();
        }

        private void SpkDetailsGotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = e.OriginalSource as TextBox;
                if(textBox != null)
                    textBox.SelectAll();
        }

        /// <summary>
        /// Without marking the click handled, the mouse press would place the caret and undo the
        /// select-all done on focus.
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
                var textBox = (TextBox) parent;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    // if the textBox is not yet focused, give it the focus and
                    // stop further processing of this click event.
                    textBox.Focus();
                    e.Handled = true;
                }
            }
        }

        private void SpeakerDetailsControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.SpeakerBrandTextBox.Focus();
        }

        private void SpeakerDetailsControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The enable step is the counterpart of the disable in the routing view's
                // double-click handler.
                Disabler.Enable.Execute("internalRoutingMainOverlay", this);
                Overlay.TryHideOverlay(this, "SpeakerDetailsControlOverlay");
            }
        }

        private void SpeakerApplicationTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Handled input is dropped: '#' or '/' is blocked, while 'a' passes.
            e.Handled = (e.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) || (e.Text.IndexOf('#') >= 0);
        }
    }
}
