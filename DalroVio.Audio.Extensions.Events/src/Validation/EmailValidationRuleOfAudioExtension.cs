/*
 * Two WPF validation rules that make phone-number and e-mail input optional: null or empty input
 * is accepted at once, and anything else is checked by the base rule.
 */
using System.Windows.Controls;
using DalroVio.Windows.Validation;

namespace DalroVio.Audio.Extensions.Events.Validation
{
    public class EmptyPhoneNumberValidationRule : PhoneNumberValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // A value that isn't a string also becomes null here, so it passes without reaching
            // the base check; the same holds in the e-mail rule below.
            var strValue = value as string;
            if (string.IsNullOrEmpty(strValue))
            {
                return ValidationResult.ValidResult;
            }

            return base.Validate(value, cultureInfo);
        }
    }

    public class EmptyEmailValidationRule : EmailValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            var strValue = value as string;
            if (string.IsNullOrEmpty(strValue))
            {
                return ValidationResult.ValidResult;
            }

            return base.Validate(value, cultureInfo);
        }
    }
}
