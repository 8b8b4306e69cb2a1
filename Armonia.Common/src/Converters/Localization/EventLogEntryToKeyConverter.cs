using System;
using System.Windows.Data;
using System.Globalization;
using DalroVio.Events.Logging;
using Armonia.Common.Events.Localization;

namespace Armonia.Common.Converters.Localization
{
    /// <summary>
    /// Builds the localization key of a logged event: the event key, "_" and the event state, then
    /// "_" and the sub key taken from the converter parameter when one is given.
    /// </summary>
    [ValueConversion(typeof(EventLogEntry), typeof(String))]
    public class EventLogEntryToKeyConverter : IValueConverter
    {
        #region [ Properties ]

        public static EventLogEntryToKeyConverter Default { get { return Instancer._Instance; } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            EventLogEntry entry = value as EventLogEntry;
            string subKey = parameter as string;

            if (entry != null)
            {
                return LocalizationRegister.Events.ExtractKey(entry.EventId) + "_" + entry.State + (String.IsNullOrEmpty(subKey) ? String.Empty : "_" + subKey);
            }

            return System.Windows.Data.Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a key to an event log entry");
        }

        #endregion

        #region [ Classes ]

        private static class Instancer
        {
            public readonly static EventLogEntryToKeyConverter _Instance = new EventLogEntryToKeyConverter();
        }

        #endregion
    }
}
