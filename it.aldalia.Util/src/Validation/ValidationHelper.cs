using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace it.aldalia.Util.Validation
{
    /// <summary>
    /// Checks objects against their rules (ValidationAttribute of System.ComponentModel.DataAnnotations):
    /// step Online checks the rules on the properties, step Post the rules on the class and
    /// IValidatableObject.Validate.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Checks a value about to be given to the property of T; throws ArgumentException with the broken rules.
        /// </summary>
        public static void ValidateProperty<T>(string propertyName, Object value, ValidationStep step)
        {
            PropertyInfo property = typeof(T).GetProperty(propertyName);
            if (property == null)
                throw new ArgumentException(String.Format("{0} has no property {1}", typeof(T).Name, propertyName), "propertyName");

            ValidationResults results = new ValidationResults();
            if (step == ValidationStep.Online)
                validateProperty(results, property, value);

            if (!results.IsValid)
                throw new ArgumentException(results.ToString(), propertyName);
        }

        /// <summary>
        /// Checks the target against the rules of T for the step.
        /// </summary>
        public static ValidationResults ValidateObject<T>(T target, ValidationStep step)
        {
            return validateObject(target, typeof(T), step);
        }

        /// <summary>
        /// Checks the target against the rules of its own type for the step.
        /// </summary>
        public static ValidationResults ValidateObject(Object target, ValidationStep step)
        {
            return validateObject(target, target.GetType(), step);
        }

        private static ValidationResults validateObject(Object target, Type type, ValidationStep step)
        {
            ValidationResults results = new ValidationResults();

            if (step == ValidationStep.Online)
            {
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.CanRead && property.GetIndexParameters().Length == 0)
                        validateProperty(results, property, property.GetValue(target, null));
                }
            }
            else
            {
                ValidationContext context = new ValidationContext(target);
                foreach (ValidationAttribute attribute in type.GetCustomAttributes(typeof(ValidationAttribute), true))
                {
                    ValidationResult result = attribute.GetValidationResult(target, context);
                    if (result != ValidationResult.Success)
                        results.AddResult(result);
                }

                IValidatableObject validatable = target as IValidatableObject;
                if (validatable != null)
                {
                    foreach (ValidationResult result in validatable.Validate(context))
                    {
                        if (result != ValidationResult.Success)
                            results.AddResult(result);
                    }
                }
            }

            return results;
        }

        private static void validateProperty(ValidationResults results, PropertyInfo property, Object value)
        {
            foreach (ValidationAttribute attribute in property.GetCustomAttributes(typeof(ValidationAttribute), true))
            {
                if (!attribute.IsValid(value))
                    results.AddResult(new ValidationResult(attribute.FormatErrorMessage(property.Name), new[] { property.Name }));
            }
        }
    }
}
