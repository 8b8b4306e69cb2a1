/*
 * Turns the current input-playing state into localized display text. Each listed
 * CurrentInputPlayingEnum value maps to its own text key, which is resolved through
 * LocalizationManager. Null, or a state not listed, returns Binding.DoNothing. ConvertBack does
 * not reverse this mapping; instead it negates a nullable bool. The shared instance comes from
 * Default.
 */
using System;
using System.Windows.Data;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Globalization;
using DalroVio.Audio.Models.DSP4.Localization;

namespace DalroVio.Audio.Models.DSP4.UI.Converters
{
    internal class CurrentInputToTextConverter : IValueConverter
    {
        public static CurrentInputToTextConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // s is always empty, so each result is the resource text with one leading space.
                // For example, a resource of "Analog" yields " Analog".
                string s = string.Empty;
                // Equals on a boxed enum is true only for the same enum type and value, so an int
                // or a string with the same value or name does not match.
                if (value.Equals(CurrentInputPlayingEnum.None))
                {
                    // The resource text is used as a format string with no arguments. Doubled
                    // braces in it collapse to single ones, and a lone brace throws
                    // FormatException.
                    return string.Format("{0} {1}", s, string.Format(LocalizationManager.GetResource<String>(TextKeysDsp4.NoneMeter)));
                }
                else if (value.Equals(CurrentInputPlayingEnum.Analog))
                {
                    return string.Format("{0} {1}", s, string.Format(LocalizationManager.GetResource<String>(TextKeysDsp4.AnalogMeter)));
                }
                else if (value.Equals(CurrentInputPlayingEnum.BackupAnalog))
                {
                    return string.Format("{0} {1}", s, string.Format(LocalizationManager.GetResource<String>(TextKeysDsp4.BackupAnalogMeter)));
                }
                else if (value.Equals(CurrentInputPlayingEnum.BackupMute))
                {
                    return string.Format("{0} {1}", s, string.Format(LocalizationManager.GetResource<String>(TextKeysDsp4.BackupMute)));
                }
                else if (value.Equals(CurrentInputPlayingEnum.DigitalA))
                {
                    return string.Format("{0} {1}", s, string.Format(LocalizationManager.GetResource<String>(TextKeysDsp4.DigitalAMeter)));
                }
                else if (value.Equals(CurrentInputPlayingEnum.DigitalB))
                {
                    return string.Format("{0} {1}", s, string.Format(LocalizationManager.GetResource<String>(TextKeysDsp4.DigitalBMeter)));
                }
                else if (value.Equals(CurrentInputPlayingEnum.XLR))
                {
                    return string.Format("{0} {1}", s, string.Format(LocalizationManager.GetResource<String>(TextKeysDsp4.XlrMeter)));
                }
            }

            // Reached for null and for any state not handled above; the displayed text stays as it
            // was.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var nullable_bool = value as Nullable<bool>;

            if (value != null)
            {
                // A non-null value that is not a bool counts as false here, so it returns true.
                return !nullable_bool.GetValueOrDefault();
            }

            return Binding.DoNothing;
        }

        #region INSTANCER

        private static class Instancer
        {
            internal static readonly CurrentInputToTextConverter _Instance;

            static Instancer()
            {
                _Instance = new CurrentInputToTextConverter();
            }
        }

        #endregion
    }
}
