/*
 * Keeps the part of a communication identifier after its first underscore, the counterpart of the
 * interface converter, for one-way WPF bindings, with a shared instance through Default.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Armonia.Common.Converters
{
    public class CommunicationIdToLinkIdConverter : IValueConverter
    {
        #region [ Structors ]

        public CommunicationIdToLinkIdConverter() { }

        #endregion

        #region [ Properties ]

        public static CommunicationIdToLinkIdConverter Default { get { return Instancer._Instance; } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string id = value as string;
            if (!String.IsNullOrEmpty(id))
            {
                int actualIndex = id.IndexOf('_');
                // Only the first underscore splits, so "abc_12_3" gives "12_3"; an id ending in
                // "_" yields an empty string.
                if (actualIndex >= 0) { return id.Substring(actualIndex + 1); }
            }

            // Values that are not non-empty strings, or that contain no underscore, come back as
            // they are.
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
            public readonly static CommunicationIdToLinkIdConverter _Instance = new CommunicationIdToLinkIdConverter();
        }

        #endregion
    }
}
