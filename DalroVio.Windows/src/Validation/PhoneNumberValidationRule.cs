using System.Globalization;
using System.Windows.Controls;

namespace DalroVio.Windows.Validation
{
    /// <summary>
    /// Accepts a string holding one phone number; anything else, null included, is refused.
    /// </summary>
    public class PhoneNumberValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (ValidationPatterns.IsPhoneNumber(value as string))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, "Invalid phone number");
        }
    }
}
