/*
 * Cuts a communication identifier string down to the part before its first underscore, for display
 * in WPF bindings; it converts one way only and Default hands out a shared instance.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Armonia.Common.Converters
{
    public class CommunicationIdToInterfaceConverter : IValueConverter
    {
        #region [ Structors ]

        public CommunicationIdToInterfaceConverter() { }

        #endregion

        #region [ Properties ]

        public static CommunicationIdToInterfaceConverter Default { get { return Instancer._Instance; } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string id = value as string;
            if (!String.IsNullOrEmpty(id))
            {
                int actualIndex = id.IndexOf('_');
                // For "abc_12_3" the first underscore is at index 3, so "abc" is returned; an id
                // starting with "_" yields an empty string.
                if (actualIndex >= 0) { return id.Substring(0, actualIndex); }
            }

            // Null, empty and non-string values, and ids without an underscore, pass through
            // unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region [ Classes ]

        private static class Instancer
        {
            public readonly static CommunicationIdToInterfaceConverter _Instance = new CommunicationIdToInterfaceConverter();
        }

        #endregion
    }
}
