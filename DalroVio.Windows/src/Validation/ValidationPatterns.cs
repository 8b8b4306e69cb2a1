using System.Text.RegularExpressions;

namespace DalroVio.Windows.Validation
{
    /// <summary>
    /// The text formats the validation rules accept; kept free of WPF types so the checks can run
    /// without a WPF runtime.
    /// </summary>
    public static class ValidationPatterns
    {
        private static readonly Regex m_Email = new Regex(@"^[\w.+\-]+@[\w\-]+(\.[\w\-]+)*\.[A-Za-z]{2,}$", RegexOptions.CultureInvariant);

        // Optional international '+', then the digits the SMS modem dials (E.164 allows at most 15).
        private static readonly Regex m_PhoneNumber = new Regex(@"^\+?[0-9]{3,15}$", RegexOptions.CultureInvariant);

        /// <summary>
        /// True when <paramref name="text"/> is a single e-mail address (local part, '@', dotted domain).
        /// </summary>
        public static bool IsEmailAddress(string text)
        {
            return text != null && m_Email.IsMatch(text);
        }

        /// <summary>
        /// True when <paramref name="text"/> is a phone number: an optional '+' and 3 to 15 digits.
        /// </summary>
        public static bool IsPhoneNumber(string text)
        {
            return text != null && m_PhoneNumber.IsMatch(text);
        }
    }
}
