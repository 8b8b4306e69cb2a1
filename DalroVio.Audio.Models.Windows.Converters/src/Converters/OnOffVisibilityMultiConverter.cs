/*
 * Decides whether an on/off indicator is visible from three bound values. The first is a
 * LinkState. The second is a hub reading, either a voltage as a double or a ready validity flag as
 * a bool. The third is a force-on flag. The element shows when the link is On and either the hub
 * is good or force-on is not set. A null array or fewer than three values give Visible.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Windows;
    using global::System.Windows.Data;
    using global::System.Globalization;

    using DalroVio.Entities;

    public class OnOffVisibilityMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// A numeric hub reading at or above 5.0 counts as a good hub.
        /// </summary>
        private const double HUB_VOLTAGE_THRESHOLD = 5.0d;

        #region Instancer

        private static class Instancer
        {
            internal static readonly OnOffVisibilityMultiConverter _Instance =
                new OnOffVisibilityMultiConverter();
        }

        public static OnOffVisibilityMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Private Methods

        private OnOffVisibilityMultiConverter() { }

        #endregion

        #region Implementation of Methods

        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            if (values != null && values.Length >= 3)
            {
                LinkState linkState = LinkState.Off;
                // A missing or mistyped link state counts as Off, which leads to Hidden.
                if (values[0] != null && values[0] is LinkState)
                {
                    linkState = (LinkState)values[0];
                }

                //Sets hub voltage and valid voltage flag
                double hubVoltage = 0;
                bool hubVoltageIsValid = false;
                bool hubIsValid = false;
                // A non-null value that isn't a double is cast to bool and throws if it isn't one.
                // A null value leaves the voltage at 0, which is below the threshold.
                if (values[1] != null)
                {
                    if (values[1] is double)
                    {
                        hubVoltage = (double)values[1];
                    }
                    else
                    {
                        hubIsValid = (bool)values[1];
                        hubVoltageIsValid = true;
                    }
                }

                // Force-on defaults to false when it is absent or not a boolean.
                bool forceOn = false;
                if (values[2] != null && values[2] is bool)
                {
                    forceOn = (bool)values[2];
                }

                //Return visibility caluclated accordingly to physical state, voltage and force on flag
                if (linkState == LinkState.On
                    && ((hubVoltageIsValid ? hubIsValid : (hubVoltage >= HUB_VOLTAGE_THRESHOLD)) || !forceOn))
                {
                    // Link On with voltage 4.2 and force-on true gives Hidden. The same case with
                    // voltage 5.0, or with force-on false, gives Visible. Link Off reaches Hidden
                    // below.
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }

            // Too few values fall back to Visible rather than DoNothing.
            return Visibility.Visible;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Visibility to link information");
        }

        #endregion
    }
}
