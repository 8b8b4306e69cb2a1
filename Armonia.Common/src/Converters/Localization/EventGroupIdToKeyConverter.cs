/*
 * Builds a localization key for an event group from its identifier string, optionally tagged with
 * an event state, for WPF bindings. The group part comes from the event group register's
 * ExtractKey, and the state, when present, is appended after an underscore. Converting back is
 * refused, since a key cannot be turned into an identifier.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using DalroVio.Events.Logging;
using DalroVio.Events.Enums;
using Armonia.Common.Events.Localization;

namespace Armonia.Common.Converters.Localization
{
    [ValueConversion(typeof(String), typeof(String))]
    public class EventGroupIdToKeyConverter : IValueConverter
    {
        #region [ Structors ]

        public EventGroupIdToKeyConverter() { }

        #endregion

        #region [ Properties ]

        public static EventGroupIdToKeyConverter Default { get { return Instancer._Instance; } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string id = value as string;
            string state;

            // The parameter may be an EventState, written with its enum name, or a plain string;
            // anything else leaves state null and no suffix is added.
            if (parameter is EventState) { state = ((EventState)parameter).ToString(); }
            else { state = parameter as string; }

            if (id != null)
            {
                return LocalizationRegister.EventGroups.ExtractKey(id) + (String.IsNullOrEmpty(state) ? String.Empty : "_" + state);
            }

            // A null or non-string value leaves the target untouched.
            return System.Windows.Data.Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a key to an actual event identifier");
        }

        #endregion

        #region [ Classes ]

        private static class Instancer
        {
            public readonly static EventGroupIdToKeyConverter _Instance = new EventGroupIdToKeyConverter();
        }

        #endregion
    }
}
