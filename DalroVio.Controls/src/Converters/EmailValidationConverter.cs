/*
 * Reports whether a bound string is a well-formed email address, returning a bool from one shared
 * EmailAddressAttribute built in the static constructor. Non-string input yields
 * Binding.DoNothing, and callers reach the converter only through Default, since the constructor
 * is private.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class EmailValidationConverter : IValueConverter
    {
        #region Variables
        /// <summary>
        /// Created once and reused by every call to Convert.
        /// </summary>
        private static readonly EmailAddressAttribute m_emailAddressAttribute;
        #endregion

        #region Constructor

        static EmailValidationConverter()
        {
            m_emailAddressAttribute = new EmailAddressAttribute();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Provides the default instance of the converter.
        /// </summary>
        public static EmailValidationConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        #endregion

        private EmailValidationConverter()
        {
            
        }

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-string values fail this pattern match, so the binding target keeps its
            // current value instead of receiving false.
            if (!(value is string email))
                return Binding.DoNothing;

            return m_emailAddressAttribute.IsValid(email);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly EmailValidationConverter _Instance = new EmailValidationConverter();
        }

        #endregion
    }
}
