/*
 * Asks an ILocalizedObject for the localized text of the property named by the converter
 * parameter. Any other value yields null. Converting back throws.
 */
using DalroVio.Windows.Globalization;
using System;
using System.Windows.Data;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(Object), typeof(LocalizationSource), ParameterType = typeof(String))]
    public class ComponentToDefaultLocalizedStringConverter : IValueConverter
    {
        #region Instance definition
        private static class Instancer
        {
            internal static readonly ComponentToDefaultLocalizedStringConverter _Instance = new ComponentToDefaultLocalizedStringConverter();
        }

        public static ComponentToDefaultLocalizedStringConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string res = null;
            // A non-string parameter becomes null, and that null is still passed to
            // GetLocalizedText.
            string propName = parameter as string;

            ILocalizedObject locObj = value as ILocalizedObject;
            if (locObj != null)
            {
                res = locObj.GetLocalizedText(propName);
            }

            // Returns a string, or null when the value is not an ILocalizedObject.
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This conversion is not supported.
            throw new NotSupportedException("Cannot convert back a " + typeof(LocalizationSource).ToString() + " to a " + typeof(Object).ToString() + " object");
        }

        #endregion
    }
}
