/*
 * Checks whether typed text can serve as a speaker preset file name.
 */
using System.IO;
using DalroVio.Controls.Interfaces;

namespace DalroVio.Audio.Models.Flexa.ViewModels.Controls
{
    public class SpeakerPresetFileNameValidator : ITextInputValidator
    {
        private static SpeakerPresetFileNameValidator m_instance;
        
        public static SpeakerPresetFileNameValidator Instance
        {
            get { return m_instance ?? (m_instance = new SpeakerPresetFileNameValidator()); }
        }

        private SpeakerPresetFileNameValidator()
        {
        }

        public bool ValidateTextInput(string composedText)
        {
            // Rejects any character that is invalid in a file name, and also '#', so "Main#1"
            // fails; an empty string passes.
            return composedText.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                   && composedText.IndexOf('#') < 0;
        }
    }
}
