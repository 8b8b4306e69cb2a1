using DalroVio.Audio.Common.Helper;
using DalroVio.Controls.Interfaces;
using System.Text.RegularExpressions;
using Clipboard = System.Windows.Clipboard;

namespace DalroVio.Audio.Common.Windows.Validators
{
    /// <summary>
    /// Validator for Dante Tx channel label. Avoid forbidden characters like '=', '@' and '.'
    /// </summary>
    public class DanteTxChannelLabelValidator : ITextInputValidator
    {
        private static DanteTxChannelLabelValidator m_instance;
        /// <summary>
        /// Gets the singleton instance of the <see cref="DanteTxChannelLabelValidator"/>.
        /// </summary>
        public static DanteTxChannelLabelValidator Instance => m_instance ?? (m_instance = new DanteTxChannelLabelValidator());

        /// <inheritdoc />
        public bool ValidateTextInput(string composedText)
        {
            // Rejects any text holding '=', '@', '.', a tab or a carriage return; empty text is
            // accepted.
            return !Regex.IsMatch(composedText, @"[=@\.\t\r]");
        }

        /// <inheritdoc />
        public bool ValidatePastedText(string textAlreadyTyped)
        {
            var textInClipboard = Clipboard.GetText();
            // Only the part that fits in 31 characters is checked. For example, with 25 typed
            // characters only the first 6 clipboard characters are validated.
            if (textInClipboard.Length + textAlreadyTyped.Length > 31)
                textInClipboard = textInClipboard.Substring(0, 31 - textAlreadyTyped.Length);
            return ValidateTextInput(textInClipboard);
        }
    }
}
