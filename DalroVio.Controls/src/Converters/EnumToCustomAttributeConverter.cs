using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converter used to convert a enum to a value of the custom attribute applied to the enum.
    /// The first one found always used.
    /// </summary>
    public abstract class EnumToCustomAttributeConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Gets the type of the attribute from which the <see cref="Attribute"/>(s) are fetched.
        /// </summary>
        /// <returns>Type of the <see cref="Attribute"/> used in the <see cref="Convert(object, Type, object, CultureInfo)"/> method in the <see cref="FieldInfo"/>.<see cref="MemberInfo.GetCustomAttributes(Type, bool)"/></returns>
        protected abstract Type GetAttributeType();
        /// <summary>
        /// Returns the value which needs to be returned to the UI.
        /// The call will be made only if the provided array of CustomAttribute's length is greater or equal to 1.
        /// </summary>
        /// <param name="attributes">Array of the custom attributes found on the enum value.</param>
        protected abstract object ReturnValue(object[] attributes);

        /// <summary>
        /// Subclasses supply only the attribute type and the extraction of a value from the
        /// attributes found.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives an empty string rather than leaving the target unchanged.
            if (value == null)
                return string.Empty;

            // The field is found by the value's text. A combined-flags value or an undefined
            // number has no matching field, which gives an empty string.
            var fi = value.GetType().GetField(value.ToString());

            if (fi == null)
                return string.Empty;

            // The returned array is typed to the requested attribute type. Subclasses such as the
            // width/height converter rely on this to pattern-match the array.
            var customAttributes = fi.GetCustomAttributes(GetAttributeType(), false);

            // Members without the attribute fall back to their name, so ReturnValue is only called
            // with at least one attribute.
            if (customAttributes.Length == 0)
                return value.ToString();

            return ReturnValue(customAttributes);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
