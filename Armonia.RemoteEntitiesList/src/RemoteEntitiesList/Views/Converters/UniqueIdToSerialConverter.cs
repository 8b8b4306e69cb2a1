/*
 * Shows the last '|'-separated part of a unique id string as the serial and passes anything else
 * through unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Armonia.RemoteEntitiesList.Views.Converters
{
    public class UniqueIdToSerialConverter : IValueConverter
    {
        #region Static Fields

        /// <summary>
        /// Separator array for Split, allocated once and shared by every call.
        /// </summary>
        private static readonly char[] m_Separators = { '|' };

        #endregion
        
        #region Public Properties

        public static UniqueIdToSerialConverter Default => Instancer._Instance;
        #endregion

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string uniqueId)
            {
                if (!string.IsNullOrEmpty(uniqueId))
                {
                    // Empty parts are dropped, so "A|B|" gives "B" and "A|B|C" gives "C".
                    string[] serialItems = uniqueId.Split(m_Separators, StringSplitOptions.RemoveEmptyEntries);

                    // An id made only of separators, such as "||", splits to nothing and falls
                    // through to return the original string.
                    if (serialItems.Length > 0)
                    {
                       return serialItems.Last();
                    }
                }
            }
            
            // Non-string values, null and empty strings are returned as they came.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; writing a value back throws.
            throw new NotSupportedException();
        }

        #endregion
        #region Private Types

        private static class Instancer
        {
            #region Fields

            internal static readonly UniqueIdToSerialConverter _Instance = new UniqueIdToSerialConverter();

            #endregion
        }

        #endregion
    }
}
