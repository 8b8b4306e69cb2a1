/*
 * Accepts typed preset file names only when they contain no character the file system forbids in a
 * file name and no '#'. One shared instance is created lazily on first access.
 */
using DalroVio.Controls.Interfaces;
using System.IO;

namespace DalroVio.Audio.Models.Flexa.Views.Validators
{
    public class SpeakerPresetFileNameValidator : ITextInputValidator
    {
        private static SpeakerPresetFileNameValidator m_instance;
        public static SpeakerPresetFileNameValidator Instance => m_instance ?? (m_instance = new SpeakerPresetFileNameValidator());

        private SpeakerPresetFileNameValidator() { }

        public bool ValidateTextInput(string composedText)
        {
            return composedText.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && composedText.IndexOf('#') < 0;
        }
    }
}
