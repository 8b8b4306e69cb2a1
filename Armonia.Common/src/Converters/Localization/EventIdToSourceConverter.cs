using System;
using System.Windows.Data;
using System.Globalization;
using DalroVio.Globalization;
using Armonia.Common.Events.Localization;

namespace Armonia.Common.Converters.Localization
{
    /// <summary>
    /// Gives the localization source registered for an event id, or the common source when the id
    /// was never registered.
    /// </summary>
    [ValueConversion(typeof(String), typeof(LocalizationSource))]
    public class EventIdToSourceConverter : IValueConverter
    {
        #region [ Properties ]

        public static EventIdToSourceConverter Default { get { return Instancer._Instance; } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string id = value as string;

            if (id != null)
            {
                return LocalizationRegister.Events.ExtractLocalizationSource(id);
            }

            return System.Windows.Data.Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a localization source to an event identifier");
        }

        #endregion

        #region [ Classes ]

        private static class Instancer
        {
            public readonly static EventIdToSourceConverter _Instance = new EventIdToSourceConverter();
        }

        #endregion
    }
}
