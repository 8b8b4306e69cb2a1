/*
 * Checks and cleans names made only of ASCII letters, digits and hyphens, with one check for a
 * whole name, one for text pasted into a name already partly typed, and one that strips every
 * other character.
 */
using System;
using System.Text.RegularExpressions;

namespace DalroVio.Audio.Common.Helper
{
    public class DanteNameHelper
    {
        public const string DANTE_NAME_VALIDATION_REGEX = "^[a-zA-Z0-9\\-]+$";
        public const string DANTE_NAME_VALIDATION_NEGATIVE_REGEX = "[^a-zA-Z0-9\\-]";

        /// <summary>
        /// valida il nome dell'ampli mentre l'utente scrive...
        /// </summary>
        public static bool ValidateDanteName(string name)
        {
            return Regex.IsMatch(name, DANTE_NAME_VALIDATION_REGEX);
        }

        public static bool ValidatePastedDanteName(string textAlreadyTyped, int insertIndex, string copiedText)
        {
            if (copiedText.Length + textAlreadyTyped.Length > 31)
            {
                // The paste is cut so the joined name stays at 31 characters; with 25 characters
                // typed, a 10-character paste keeps its first 6.
                copiedText = copiedText.Substring(0, 31 - textAlreadyTyped.Length);
            }
            string result = textAlreadyTyped.Insert(insertIndex, copiedText);
            return !result.StartsWith("-") && !result.EndsWith("-") && ValidateDanteName(copiedText);

        }

        public static string SanitizeDanteName(string name)
        {
            return Regex.Replace(name, DANTE_NAME_VALIDATION_NEGATIVE_REGEX, "");
        }
    }
}
