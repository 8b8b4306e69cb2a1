/*
 * Accepts composed text only when it consists entirely of ASCII letters, digits and hyphens,
 * exposed through a lazily created shared instance.
 */
using DalroVio.Controls.Interfaces;
using System.Text.RegularExpressions;

namespace DalroVio.Audio.Models.Flexa.ViewModels.Controls
{
    public class DanteNameValidator : ITextInputValidator
    {
        private static  DanteNameValidator m_instance;
        public static DanteNameValidator Instance
        {
            get { return m_instance ?? (m_instance = new DanteNameValidator()); }
        }

        public bool ValidateTextInput(string composedText)
        {
            // The anchors and + reject an empty string, so "Amp-01" passes but "Amp 01" fails on
            // the space.
            return Regex.IsMatch(composedText, @"^[a-zA-Z0-9\-]+$");// Allowed characters: a-z , A-Z , 0-9, -
        }       
    }
}
