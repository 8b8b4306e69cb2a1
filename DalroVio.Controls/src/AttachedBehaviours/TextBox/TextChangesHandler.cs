/*
 * Keeps a fixed prefix at the start of a TextBox's text. While ShowPrefix is true, a TextChanged
 * handler puts Prefix back in front whenever an edit removes it, then moves the caret to the end.
 * Changing Prefix swaps the old prefix in the current text for the new one. ShowPrefix decides
 * both whether the handler is attached and whether onPrefixChanged adds the new prefix.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.AttachedBehaviours.TextBox
{
    /// <summary>
    /// Provides handling for the TextChanged event of a TextBox
    /// </summary>
    public static class TextChangesHandler
    {
        // Using a DependencyProperty as the backing store for Prefix.
        public static readonly DependencyProperty PrefixProperty =
            DependencyProperty.RegisterAttached(
                "Prefix",
                typeof(string),
                typeof(TextChangesHandler),
                new UIPropertyMetadata(
                    string.Empty,
                    onPrefixChanged
                )
            );


        /// <summary>
        /// Default false; turning it on only attaches the handler, so the prefix appears at the
        /// next text change, not at once.
        /// </summary>
        public static readonly DependencyProperty ShowPrefixProperty =
            DependencyProperty.RegisterAttached(
                "ShowPrefix",
                typeof(bool),
                typeof(TextChangesHandler),
                new UIPropertyMetadata(false, onShowPrefixChanged)
            );

        /// <summary>
        /// Example: with prefix "ID-", an edit that leaves "D-42" fails the StartsWith check, so
        /// the text becomes "ID-D-42" and the caret moves to index 7.
        /// </summary>
        private static void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender is System.Windows.Controls.TextBox box))
                return;

            if (!GetShowPrefix(box))
                return;

            string prefix = GetPrefix(box);
            if (string.IsNullOrEmpty(prefix))
                return;

            // is the prefix there already?
            if (box.Text.StartsWith(prefix))
                return;

            // The change block groups the text and caret updates into one change; the TextChanged
            // raised by the new text finds the prefix in place and returns.
            using (box.DeclareChangeBlock())
            {
                box.Text = prefix + box.Text;
                box.CaretIndex = box.Text.Length;
            }
        }

        /// <summary>
        /// Strips the old prefix only if the text still starts with it, then adds the new one only
        /// while ShowPrefix is on. Example: text "ID-42", old "ID-", new "No." gives "No.42" with
        /// ShowPrefix on and "42" with it off.
        /// </summary>
        private static void onPrefixChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is System.Windows.Controls.TextBox box))
                return;

            string result = box.Text;

            string oldValue = (string)e.OldValue;
            if (!string.IsNullOrEmpty(oldValue) && result.StartsWith(oldValue))
                result = result.Remove(0, oldValue.Length);

            string newValue = (string)e.NewValue;
            if (GetShowPrefix(box) && !string.IsNullOrEmpty(newValue))
                result = newValue + result;

            box.Text = result;
        }

        private static void onShowPrefixChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is System.Windows.Controls.TextBox box))
                return;

            // Removing before adding ensures at most one subscription of the handler on the box.
            if ((bool)e.NewValue)
            {
                box.TextChanged -= textBox_TextChanged;
                box.TextChanged += textBox_TextChanged;
            }
            else
            {
                box.TextChanged -= textBox_TextChanged;
            }
        }

        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.TextBox))]
        public static string GetPrefix(System.Windows.Controls.TextBox textBox)
        {
            return (string)textBox.GetValue(PrefixProperty);
        }


        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.TextBox))]
        public static bool GetShowPrefix(System.Windows.Controls.TextBox textBox)
        {
            return (bool)textBox.GetValue(ShowPrefixProperty);
        }

        public static void SetPrefix(System.Windows.Controls.TextBox textBox, string value)
        {
            textBox.SetValue(PrefixProperty, value);
        }

        public static void SetShowPrefix(System.Windows.Controls.TextBox textBox, bool value)
        {
            textBox.SetValue(ShowPrefixProperty, value);
        }
    }
}
