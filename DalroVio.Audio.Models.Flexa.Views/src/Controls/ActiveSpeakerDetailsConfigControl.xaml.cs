/*
 * Code-behind for a speaker-details editing control that manages keyboard focus and text selection
 * in its text boxes. When the control loads, the model text box takes focus. A text box that gains
 * focus selects all of its text. A mouse press on a text box without focus only focuses it, so
 * that selection survives. Pressing Enter re-enables a named overlay and tries to hide this
 * control's own overlay.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DalroVio.Controls.Decorators;

namespace DalroVio.Audio.Models.Flexa.Views.Controls
{
    public partial class ActiveSpeakerDetailsConfigControl
    {
        #region [- Constructor/Destructor -]

        public ActiveSpeakerDetailsConfigControl()
        {
            InitializeComponent();
        }

        #endregion

        #region [- Event Handlers -]

        /// <summary>
        /// OriginalSource is used rather than sender, so focus that bubbles up from any nested
        /// TextBox is caught. Any other source is ignored.
        /// </summary>
        private void SpkDetailsGotFocus(object sender, RoutedEventArgs e)
        {
            var tb = e.OriginalSource as TextBox;
            if (tb != null)
            {
                tb.SelectAll();
            }
        }

        //to totally ignore the click of the mouse (no any actions)
        private void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            // Find the TextBox
            DependencyObject parent = e.OriginalSource as UIElement;
            // The press usually starts on an inner visual of the box, such as its text, so the
            // code climbs the visual tree until it reaches a TextBox or runs past the root.
            while (parent != null && !(parent is TextBox))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            if (parent != null)
            {
                var textBox = (TextBox) parent;
                // A box that already has focus gets normal click handling, so clicking again can
                // place the caret inside the selected text.
                if (!textBox.IsKeyboardFocusWithin)
                {
                    // If the text box is not yet focused, give it the focus and
                    // stop further processing of this click event.
                    textBox.Focus();
                    e.Handled = true;
                }
            }
        }

        private void SpeakerDetailsControl_Loaded(object sender, RoutedEventArgs e)
        {
            SpeakerModelTextBox.Focus();
        }


        /// <summary>
        /// Only Enter is handled. The overlay is re-enabled first, then this control's overlay is
        /// asked to hide; every other key passes through untouched.
        /// </summary>
        private void SpeakerDetailsControl_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    Disabler.Enable.Execute("internalRoutingMainOverlay", this);
                    Overlay.TryHideOverlay(this, "ActiveSpeakerDetailsControlOverlay");
                    break;
            }
        }

        #endregion
    }
}
