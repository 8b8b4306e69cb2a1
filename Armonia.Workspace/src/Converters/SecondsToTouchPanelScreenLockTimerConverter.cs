/*
 * Formats a delay given in seconds as a short label. Zero becomes the localized Never text, values
 * below one minute are shown in seconds, and longer delays are shown in whole minutes.
 */
using Armonia.Workspace.Localization;
using DalroVio.Globalization;

namespace Armonia.Workspace.Converters
{
    /// <summary>
    /// Converts delay in seconds to string
    /// </summary>
    public class SecondsToTouchPanelScreenLockTimerConverter : System.Windows.Data.IValueConverter
    {
        #region Static methods and fields
        private static class Instancer
        {
            internal static readonly SecondsToTouchPanelScreenLockTimerConverter _Instance = new SecondsToTouchPanelScreenLockTimerConverter();
        }

        /// <summary>
        /// Gets the instance of this converter
        /// </summary>
        public static SecondsToTouchPanelScreenLockTimerConverter Default => Instancer._Instance;
        #endregion

        private SecondsToTouchPanelScreenLockTimerConverter()
        {
        }

        #region System.Windows.Data.IValueConverter Membri di

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            uint seconds;

            // Parses the value's string form, so both numeric types and numeric strings work.
            // Null, negative numbers or text that is not numeric leave the binding unchanged.
            if (value == null || !uint.TryParse(value.ToString(), out seconds))
                return System.Windows.Data.Binding.DoNothing;

            string result;

            // Minutes come from integer division, which truncates. For example, 59 gives "59 s",
            // 60 gives "1 m", 90 also gives "1 m" and 0 gives the Never text.
            if (seconds < 60)
            {
                if (seconds == 0)
                    result = LocalizationManager.GetResource<string>(TextKeysWorkspace.Never);
                else
                    result = $"{seconds} s";
            }
            else
                result = $"{seconds / 60} m";

            return result;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
