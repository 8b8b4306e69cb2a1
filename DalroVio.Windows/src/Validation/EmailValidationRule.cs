using System.Globalization;
using System.Windows.Controls;

namespace DalroVio.Windows.Validation
{
    /// <summary>
    /// Accepts a string holding one e-mail address; anything else, null included, is refused.
    /// </summary>
    public class EmailValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (ValidationPatterns.IsEmailAddress(value as string))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, "Invalid e-mail address");
        }
    }
}
