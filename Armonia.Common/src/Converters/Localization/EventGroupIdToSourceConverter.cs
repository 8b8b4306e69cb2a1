using System;
using System.Windows.Data;
using System.Globalization;
using DalroVio.Globalization;
using Armonia.Common.Events.Localization;

namespace Armonia.Common.Converters.Localization
{
    /// <summary>
    /// Gives the localization source registered for an event group id, or the common source when
    /// the id was never registered (the group counterpart of EventIdToSourceConverter).
    /// </summary>
    [ValueConversion(typeof(String), typeof(LocalizationSource))]
    public class EventGroupIdToSourceConverter : IValueConverter
    {
        #region [ Properties ]

        public static EventGroupIdToSourceConverter Default { get { return Instancer._Instance; } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string id = value as string;

            if (id != null)
            {
                return LocalizationRegister.EventGroups.ExtractLocalizationSource(id);
            }

            return System.Windows.Data.Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a localization source to an event group identifier");
        }

        #endregion

        #region [ Classes ]

        private static class Instancer
        {
            public readonly static EventGroupIdToSourceConverter _Instance = new EventGroupIdToSourceConverter();
        }

        #endregion
    }
}
