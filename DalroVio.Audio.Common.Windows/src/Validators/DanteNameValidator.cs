using DalroVio.Audio.Common.Helper;
using DalroVio.Controls.Interfaces;
using Clipboard = System.Windows.Clipboard;

namespace DalroVio.Audio.Common.Windows.Validators
{
    /// <summary>
    /// Validates the Dante Device names.
    /// </summary>
    public class DanteNameValidator : ITextInputValidator
    {
        /// <summary>
        /// Created lazily without locking; this is intended for use on the UI thread.
        /// </summary>
        private static DanteNameValidator m_instance;
        /// <summary>
        /// Gets the singleton instance of the <see cref="DanteNameValidator"/>.
        /// </summary>
        public static DanteNameValidator Instance => m_instance ?? (m_instance = new DanteNameValidator());

        /// <inheritdoc />
        public bool ValidateTextInput(string composedText) => DanteNameHelper.ValidateDanteName(composedText);

        /// <inheritdoc />
        public bool ValidatePastedText(string textAlreadyTyped, int insertIndex)
        {
            // Clipboard access needs the WPF STA thread; the check combines the typed text, caret
            // index and clipboard text.
            var textInClipboard = Clipboard.GetText();
            return DanteNameHelper.ValidatePastedDanteName(textAlreadyTyped, insertIndex, textInClipboard);
        }
    }
}
