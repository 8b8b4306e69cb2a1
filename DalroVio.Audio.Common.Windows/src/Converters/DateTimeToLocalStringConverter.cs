/*
 * Turns a bound DateTime into relative display text from the seconds elapsed since it. The result
 * is a "now" text, a "few minutes ago" text, or a day label joined with the short time. Labels
 * come from LocalizationManager resources, only Convert is usable, and Default hands out one
 * shared instance.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class DateTimeToLocalStringConverter : IValueConverter
    {
        #region Static properties
        public static DateTimeToLocalStringConverter Default { get => Instancer._Instance; }
        #endregion

        #region Constructors
        private DateTimeToLocalStringConverter()
        {
        }
        #endregion

        #region Public Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object GetHumanDateTime(double seconds, DateTime previous)
            {
                string dayInfo = previous.ToString("dd MMM yyyy");

                // Elapsed seconds below the seconds already gone since midnight means the same
                // calendar day, and below that plus one day means the previous day. Example at
                // 10:00 (36000 s): 08:00 today gives 7200, so Today; 22:00 yesterday gives 43200,
                // so Yesterday.
                if (seconds < DateTime.Now.TimeOfDay.TotalSeconds)
                {
                    dayInfo = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Today);
                }
                else if (seconds < DateTime.Now.TimeOfDay.TotalSeconds + 86400) //86400 seconds in a day
                {
                    dayInfo = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Yesterday);
                }

                return $"{dayInfo}, {previous:t}";
            }
            DateTime now = DateTime.Now;
            if (!(value is DateTime))
            {
                return LocalizationManager.GetResource<string>(AudioCommonTextKeys.InvalidDate);
            }
            DateTime previous = (DateTime)value;
            // ToLocalTime treats an Unspecified kind as UTC, so such values shift by the local
            // offset before the elapsed time is measured.
            previous = previous.ToLocalTime();
            double seconds = (now - previous).TotalSeconds;

            // A time in the future gives negative seconds and also lands here.
            if (seconds < 60) { // a minute
                return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Now);
            }

            if (seconds < 180) { // 3 minutes
                return LocalizationManager.GetResource<string>(AudioCommonTextKeys.FewMinutesAgo);
            }

            return GetHumanDateTime(seconds, previous);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly DateTimeToLocalStringConverter _Instance = new DateTimeToLocalStringConverter();

            #endregion
        }

        #endregion
    }
}
