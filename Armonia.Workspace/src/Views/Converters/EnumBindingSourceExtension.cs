/*
 * Supplies all values of an enum type as an array, for use as a XAML items source. The type can be
 * given through the constructor or the EnumType property, and must be set before ProvideValue. A
 * nullable enum type gives an array with one extra leading slot.
 */
using System;
using System.Windows.Markup;

namespace Armonia.Workspace.Views.Converters
{
    /// <summary>
    /// Provide values for ENUM binding
    /// </summary>
    public class EnumBindingSourceExtension : MarkupExtension
    {
        private Type _enumType;
        public Type EnumType
        {
            get { return _enumType; }
            set
            {
                // Validation runs only when the type changes; null is accepted here and rejected
                // later by ProvideValue.
                if (value != _enumType)
                {
                    if (null != value)
                    {
                        // Nullable<T> is unwrapped so that a nullable enum passes the IsEnum
                        // check.
                        Type enumType = Nullable.GetUnderlyingType(value) ?? value;

                        if (!enumType.IsEnum)
                            throw new ArgumentException("Type must be for an Enum.");
                    }

                    _enumType = value;
                }
            }
        }

        public EnumBindingSourceExtension() { }

        public EnumBindingSourceExtension(Type enumType)
        {
            EnumType = enumType;
        }

        /// <summary>
        /// EnumBindingSourceExtension ProvideValue
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The EnumType must be specified.</exception>
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            if (null == _enumType)
                throw new InvalidOperationException("The EnumType must be specified.");

            var enumType = Nullable.GetUnderlyingType(_enumType) ?? _enumType;
            var enumValues = Enum.GetValues(enumType);

            // A plain enum type returns the array from Enum.GetValues unchanged.
            if (enumType == _enumType)
                return enumValues;

            // Example: a nullable enum with three members gives a length-4 array; values are
            // copied from index 1, so index 0 holds the enum's zero value.
            var tempArray = Array.CreateInstance(enumType, enumValues.Length + 1);
            enumValues.CopyTo(tempArray, 1);

            return tempArray;
        }
    }
}
